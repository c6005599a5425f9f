using System.Runtime.CompilerServices;
using ZaltaVex.Licensing.v4;
using System.ComponentModel;

namespace ZaltaVex.Licensing.Nlm.v4
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SR
	{
		/// <summary>
		/// Shared by every caller through Resources; the keys to look up are the constants in SRC.
		/// </summary>
		internal static readonly StaticResources _resources;
		
		public static StaticResources Resources
		{
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get;
		}
	}
}
