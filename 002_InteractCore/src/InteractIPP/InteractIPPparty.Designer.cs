namespace App
{
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    internal class Messages
    {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;

        internal Messages()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new System.Resources.ResourceManager("InteractCore.InteractIPP.InteractIPPparty", typeof(Messages).Assembly);
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string Error_IncompatibleVersion
        {
            get { return ResourceManager.GetString("Error_IncompatibleVersion", resourceCulture); }
        }

        internal static string Error_LoginFailure
        {
            get { return ResourceManager.GetString("Error_LoginFailure", resourceCulture); }
        }

        internal static string Error_OldServerVersion
        {
            get { return ResourceManager.GetString("Error_OldServerVersion", resourceCulture); }
        }
    }
}
