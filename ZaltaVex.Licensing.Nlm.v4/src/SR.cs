/*
 * Exposes one shared StaticResources instance, built once from the SRC resource set in this
 * assembly, for string lookups such as the registration limit's description.
 */
using System.Runtime.CompilerServices;
using ZaltaVex.Licensing.v4;
using System.ComponentModel;

namespace ZaltaVex.Licensing.Nlm.v4
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SR
	{
		internal static readonly StaticResources _resources = new StaticResources("ZaltaVex.Licensing.Nlm.v4.SRC", typeof(SR).Assembly);
		
		public static StaticResources Resources
		{
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return _resources; }
		}
	}
}
