/*
 * Declares a checksum-style validity test of a path against an Item.
 */
using System.Security.Cryptography;
using Telerik.Reporting.Vs.Common;

namespace Telerik.Reporting.UpgradeWizard.Engine.Interfaces
{
    internal interface IChecksumValidaionService
    {
        bool IsValid(string path, Item item);
    }
}
