using System;

namespace ZaltaVex.Licensing.v4
{
    /// <summary>
    /// A rule of a license; each kind of limit names and describes itself.
    /// </summary>
    [Serializable]
    public abstract class Limit
    {
        public abstract string Name { get; }

        public abstract string Description { get; }

        /// <summary>
        /// The type name, with its assembly, under which the limit is stored and loaded.
        /// </summary>
        public abstract string QualifiedTypeName { get; }
    }

    /// <summary>
    /// A limit that holds and configures other limits.
    /// </summary>
    [Serializable]
    public abstract class SuperFormLimit : Limit
    {
    }
}
