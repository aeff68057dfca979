/*
 * Holds Android resource identifiers as constants in nested classes, with missing-documentation
 * warnings turned off; each class asks the Android runtime to update id values on first use.
 */
#pragma warning disable 1591

namespace AnyPDF.Droid {
	
	
	public partial class Resource {
		
		public partial class Style {
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			/// <summary>
			/// The private constructor stops instances; members are used only through the type.
			/// </summary>
			private Style() {
			}
		}
		
		public class Xml {
			
			// aapt resource value: 0x7f080000
			public const int xamarin_essentials_fileprovider_file_paths = 2131230720;
			
			static Xml() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Xml() {
			}
		}
	}
}
#pragma warning restore 1591
