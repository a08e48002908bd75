namespace Softphone
{
    using System;
    using System.IO;
    using System.Reflection;

    /// <summary>
    /// A set of methods for retrieving a embedded referenced assembly at runtime as a resource. The required
    /// assemblies must be included as embedded resources in the build output.
    /// </summary>
    class EmbeddedAssemblyLoader
    {
        /// <summary>
        /// Stores a reference to the retrieved assembly. This code currently only stores one assembly reference,
        /// possible future implementations could use a reference to a dictionary instead of an object.
        /// </summary>
        static readonly Assembly storedEmbeddedReferencedAssembly;

        /// <summary>Initializes static members of the <see cref="EmbeddedAssemblyLoader"/> class. </summary>
        static EmbeddedAssemblyLoader()
        {
            // Implement the callback should the resource be retrieved before we're ready
            AppDomain.CurrentDomain.ResourceResolve += HandleResourceResolveEvent;

            // setup the handler so we can load the .Net DLLs from embedded resources
            AppDomain.CurrentDomain.AssemblyResolve += HandleAssemblyResolveEvent;

            // Lookup the current assembly and grab it's full name to be used as a template for constructing the full name for referenced assemblies
            var executingAssembly = Assembly.GetExecutingAssembly();
            var templateReferencedAssemblyFullName = GetTemplateReferencedAssemblyFullNameFromExecutingAssembly(executingAssembly);  

            // Before we even try to resolve this file, let's make sure we can pre-load it (assemblies only, not actual resources!)
            storedEmbeddedReferencedAssembly = Assembly.Load(templateReferencedAssemblyFullName);
        }

        /// <summary>Ensures that the static initialization has run.</summary>
        internal static void Initialize()
        {
        }

        static Assembly HandleAssemblyResolveEvent(object sender, ResolveEventArgs resolveEventArgs)
        {
            var executingAssembly = Assembly.GetExecutingAssembly();
            var templateReferencedAssemblyFullName = GetTemplateReferencedAssemblyFullNameFromExecutingAssembly(executingAssembly);
            if (!resolveEventArgs.Name.StartsWith(templateReferencedAssemblyFullName))
            {
                return null;
            }

            using (Stream manifestStream = executingAssembly.GetManifestResourceStream(templateReferencedAssemblyFullName))
            using (var imageStream = new MemoryStream())
            {
                manifestStream.CopyTo(imageStream);
                var referencedAssemblyImage = imageStream.ToArray();

                return Assembly.Load(referencedAssemblyImage); // load from binary "byte-code"
            }
        }

        static string GetTemplateReferencedAssemblyFullNameFromExecutingAssembly(Assembly executingAssembly)
        {
            var executingAssemblyFullName = executingAssembly.FullName;
            var firstCommaIndex = executingAssemblyFullName.IndexOf(',');
            if (firstCommaIndex >= 0)
            {
                executingAssemblyFullName = executingAssemblyFullName.Substring(0, firstCommaIndex);
            }

            return executingAssemblyFullName + "&";
        }

        static Assembly HandleResourceResolveEvent(object sender, ResolveEventArgs resolveEventArgs)
        {
            // If we haven't stored an embedded assembly, or if we're the wrong embedded assembly, we can return null, to indicate that we don't have that file
            if (storedEmbeddedReferencedAssembly == null)
            {
                return null;
            }

            foreach (var embeddedAssemblyResourceName in storedEmbeddedReferencedAssembly.GetManifestResourceNames())
            {
                if (embeddedAssemblyResourceName == resolveEventArgs.Name)
                {
                    return storedEmbeddedReferencedAssembly;
                }
            }

            return null;
        }
    }
}
