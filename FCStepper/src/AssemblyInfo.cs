using System;
using System.Reflection;
using System.Runtime.InteropServices;

// General Information about an assembly is controlled through the following
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
[assembly: AssemblyTitle("FCStepper")]
[assembly: AssemblyDescription("FCStepper control unit GUI")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Pelrevan Corporation")]
[assembly: AssemblyProduct("FCStepper")]
[assembly: AssemblyCopyright("Copyright © Pelrevan Corporation 2008-2020")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

// Setting ComVisible to false makes the types in this assembly not visible
// to COM components.  If you need to access a type in this assembly from
// COM, set the ComVisible attribute to true on that type.
[assembly: ComVisible(false)]
// The following GUID is for the ID of the typelib if this project is exposed to COM.
[assembly: Guid("30ee92c9-0d05-4fb8-bb73-2e921d28392b")]

// Version information for an assembly consists of the following four values:
//
//      Major Version
//      Minor Version 
//      Build Number
//      Revision
//
[assembly: AssemblyVersion("2.0.0.3")]
[assembly: AssemblyFileVersion("2.0.0.3")]
