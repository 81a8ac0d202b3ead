namespace Veltelio.Postprocessor.Dom.Kinematics;

using System.Xml;
using Veltelio.Postprocessor.Dom.Fundamental;


/// <summary> "Writes" the machine to the xml document. </summary>
public class domKinematicsWriter {
   /// <summary>
   /// Constructor.
   /// </summary>
   public domKinematicsWriter() { }


   /// <summary>
   /// Writes kinematics data to the xml document.
   /// </summary>
   /// <param name="a_kinematics">Kinematics data that to be formed to the text.</param>
   /// <returns>Xml document that implements machine tool description.</returns>
   public XmlDocument Write(domKinematics a_kinematics) {
      //Writes default data for new source kinematics file.
      m_composer = new domKinematicsDataComposerNull();
      // This overload has no composer to store into, so the MTD is only returned and no DMT data
      // leaves the builder.
      m_kinematics = a_kinematics;
      var builder = this.CreateMTDBuilder(string.Empty, m_kinematics.MtdType == eMtdType.External);
      m_kinematics.Accept(builder);

      return builder.Document;
   }

   /// <summary>
   /// The composer receives the finished MTD through SetMtd, and any DMT streams during the visit,
   /// so nothing is returned.
   /// </summary>
   public void Write(domKinematics a_kinematics, IKinematicsDataComposer a_composer) {
      m_composer = a_composer;
      m_kinematics = a_kinematics;
      var builder = this.CreateMTDBuilder(string.Empty, m_kinematics.MtdType == eMtdType.External);
      m_kinematics.Accept(builder);

      m_composer.SetMtd(builder.Document);
   }

   private IMTDBuilder CreateMTDBuilder(string a_directory, bool a_is_external) {
      return a_is_external ? new domMTDBuilderExternal(a_directory, m_composer) : new domMTDBuilderInternal(a_directory, m_composer);
   }

   /// <summary>
   /// A null or whitespace path stores nothing. The builder's directory is the file name without
   /// extension, so "copy.mtd" puts geometry under "copy", and an empty path gives an empty
   /// directory.
   /// </summary>
   public XmlDocument Write(domKinematics a_kinematics, string a_path) {
      if (!string.IsNullOrWhiteSpace(a_path)) {
         m_composer = new domKinematicsDataComposerSimple(a_path);
      } else {
         m_composer = new domKinematicsDataComposerNull();
      }

      m_kinematics = a_kinematics;
      var builder = this.CreateMTDBuilder(System.IO.Path.GetFileNameWithoutExtension(a_path), m_kinematics.MtdType == eMtdType.External);
      m_kinematics.Accept(builder);

      m_composer.SetMtd(builder.Document);
      return builder.Document;
   }

   #region Members

   private domKinematics                 m_kinematics;
   /// <summary>
   /// Initialized so the field is never null, even before the first Write.
   /// </summary>
   private IKinematicsDataComposer       m_composer = new domKinematicsDataComposerNull();
   #endregion
}
