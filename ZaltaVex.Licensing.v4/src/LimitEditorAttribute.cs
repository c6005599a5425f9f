using System;

namespace ZaltaVex.Licensing.v4
{
    /// <summary>
    /// Names the type, with its assembly, of the editor that configures a limit.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class LimitEditorAttribute : Attribute
    {
        public LimitEditorAttribute(string editorTypeName)
        {
            EditorTypeName = editorTypeName;
        }

        public string EditorTypeName { get; }

        /// <summary>
        /// The group under which the editor lists the limit.
        /// </summary>
        public string Category { get; set; }
    }
}
