/*
 * Describes an extension: editable name, description and visibility, its Type, and a Hashtable of
 * default values.
 */
using System;
using System.Collections;

namespace Telerik.Reporting.Interfaces
{
    interface IExtensionInfo
	{
		string Description { get; set; }

		string Name { get; set; }

		Type ExtensionType { get; }
		
		bool Visible { get; set; }

		Hashtable DefaultValues { get; }
	}
}
