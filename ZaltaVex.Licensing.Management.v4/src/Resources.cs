/*
 * Declares one static readonly StaticResources field, Resources2, that any code in the assembly
 * can reach.
 */
using ZaltaVex.Licensing.v4;
using System.Runtime.CompilerServices;

internal class Resources
{
    internal static readonly StaticResources Resources2;
}
