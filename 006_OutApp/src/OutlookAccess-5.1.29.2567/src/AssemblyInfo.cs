using System;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

#pragma warning disable 618


[assembly: AssemblyTitle("Welvovo Outlook Access Library")]
[assembly: AssemblyCompany("Welvovo LLC")]
[assembly: AssemblyProduct("OutlookAccess")]
[assembly: AssemblyCopyright("Copyright © Welvovo LLC 2013 - 2014")]

[assembly: ComVisible(false)]
[assembly: NeutralResourcesLanguage("en")]
[assembly: AssemblyVersion("5.1.29.2567")]
[assembly: AssemblyFileVersion("5.1.29.2567")]

namespace A
{
    [System.AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = false)]
    internal class AssemblyInfoAttribute : System.Attribute
    {
        public AssemblyInfoAttribute(String str)
        {
        }
    }
}
