/*
 * Declares a read-write Name string for objects that carry a name.
 */
namespace Telerik.Reporting
{
    interface INamedObject
    {
        string Name { get; set; }
    }
}
