/*
 * Holds a tool's name and an optional GUID, both readable only inside this assembly.
 */
namespace Fensatix.Interact.Data
{
    public class ToolData
    {
        internal ToolData(string toolName)
        {
            this.ToolName = toolName;
        }

        /// <summary>
        /// The one-argument constructor leaves GUID null; this one chains to it, then sets GUID.
        /// </summary>
        internal ToolData(string toolName, string toolGUID)
            : this(toolName)
        {
            GUID = toolGUID;
        }

        string toolName;

       internal string ToolName
        {
            get { return toolName; }
            set { toolName = value; }
        }

        string toolGUID;

        internal string GUID
        {
            get { return toolGUID; }
            set { toolGUID = value; }
        }
    }
}
