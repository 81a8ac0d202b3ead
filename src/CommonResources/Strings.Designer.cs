namespace Veltelio.Postprocessor.CommonResources.Properties {
   /// <summary>
   ///   A strongly-typed resource class, for looking up localized strings, etc.
   /// </summary>
   [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
   [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
   internal class Strings {

      private static global::System.Resources.ResourceManager resourceMan;

      private static global::System.Globalization.CultureInfo resourceCulture;

      internal Strings() { }

      /// <summary>
      ///   Returns the cached ResourceManager instance used by this class.
      /// </summary>
      internal static global::System.Resources.ResourceManager ResourceManager {
         get {
            if (object.ReferenceEquals(resourceMan, null)) {
               resourceMan = new global::System.Resources.ResourceManager("Veltelio.Postprocessor.CommonResources.Properties.Strings", typeof(Strings).Assembly);
            }
            return resourceMan;
         }
      }

      /// <summary>
      ///   Overrides the current thread's CurrentUICulture property for all
      ///   resource lookups using this strongly typed resource class.
      /// </summary>
      internal static global::System.Globalization.CultureInfo Culture {
         get {
            return resourceCulture;
         }
         set {
            resourceCulture = value;
         }
      }

      /// <summary>
      ///   Looks up a localized string similar to 1st.
      /// </summary>
      internal static string s1st => ResourceManager.GetString("s1st", resourceCulture);

      /// <summary>
      ///   Looks up a localized string similar to 2nd.
      /// </summary>
      internal static string s2nd => ResourceManager.GetString("s2nd", resourceCulture);

      /// <summary>
      ///   Looks up a localized string similar to 3rd.
      /// </summary>
      internal static string s3rd => ResourceManager.GetString("s3rd", resourceCulture);

      /// <summary>
      ///   Looks up a localized string similar to linear axis.
      /// </summary>
      internal static string s71133310 => ResourceManager.GetString("s71133310", resourceCulture);

      /// <summary>
      ///   Looks up a localized string similar to rotary axis.
      /// </summary>
      internal static string s71133313 => ResourceManager.GetString("s71133313", resourceCulture);

      /// <summary>
      ///   Looks up a localized string similar to The DMT file is damaged.
      /// </summary>
      internal static string s97201001 => ResourceManager.GetString("s97201001", resourceCulture);
   }
}
