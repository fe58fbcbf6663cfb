#pragma warning disable 1591

[assembly: global::Android.Runtime.ResourceDesignerAttribute ("TelveVex.Andro.Resource", IsApplication=true)]

namespace TelveVex.Andro {
	
	
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("Xamarin.Android.Build.Tasks", "13.2.2.120")]
	public partial class Resource {
		
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public Resource() {
		}
	}
}
#pragma warning restore 1591
