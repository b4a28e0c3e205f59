/*
 * Declares BeginEdit on a component, a closing EndEdit, and a View object.
 */
namespace Telerik.Reporting.Interfaces
{
    interface IComponentEditor
    {
        void BeginEdit(object component);
        void EndEdit();

        object View { get; }
    }
}
