/*
 * Prepares a machine tool description XML document and indexes the geometry files it refers to.
 * Each constructor supplies the document and a source path. PrepareDocument then stamps the root
 * POST attribute and makes sure the root sits in the schema namespace. It then collects every
 * pm:path FILE reference that exists on disk beside the source file. The map keys are the FILE
 * values with forward slashes. The values open a read stream only when first requested.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Veltelio.Postprocessor.Utilities;

namespace Veltelio.Postprocessor.Dom.Kinematics {
    public class domKinematicsDataProvider : IKinematicsDataProvider {
        protected XmlDocument m_doc = new XmlDocument();
        protected string m_sDirectory = "";
        /// <summary>
        /// Stays an empty dictionary when no path is known, so DmtEntries never returns null.
        /// </summary>
        protected Dictionary<string, uLazyWrapper<Stream>> m_dmtEntries = new Dictionary<string, uLazyWrapper<Stream>>();

        /// <summary>
        /// The caller's XmlDocument is used and changed in place, not copied.
        /// </summary>
        public domKinematicsDataProvider(XmlDocument a_doc, string a_sPath) {
            m_doc = a_doc;
            PrepareDocument(a_sPath);
        }

        /// <summary>
        /// A document loaded from a string usually has an empty BaseURI, which becomes an empty
        /// path; PrepareDocument then returns early.
        /// </summary>
        public domKinematicsDataProvider(XmlDocument a_doc) : this(a_doc, UriToPath(a_doc.BaseURI)) {
            
        }

        /// <summary>
        /// Everything after the early return is skipped when the path is null or empty. The POST
        /// attribute, the namespace repair and the DMT scan then do not happen, and m_sDirectory
        /// stays "".
        /// </summary>
        private void PrepareDocument(string a_sPath) {
            if (string.IsNullOrEmpty(a_sPath)) {
                return;
            }
            // GetFullPath first makes a relative path absolute, so the directory stays valid even
            // if the working directory changes later.
            m_sDirectory = Path.GetDirectoryName(Path.GetFullPath(a_sPath));

            // correcting POST tag for PM Post
            m_doc.DocumentElement.SetAttribute("POST", "pmpMultiaxis.*");

            // if root node doesn't contain namespaces we are healing it
            if (string.IsNullOrEmpty(m_doc.DocumentElement.NamespaceURI)) {
                // Setting xmlns through the DOM does not change NamespaceURI on existing nodes, so
                // the document is re-parsed on the next line. Only after that do the elements
                // belong to the namespace and match the "pm:" XPath below.
                m_doc.DocumentElement.SetAttribute("xmlns", "x-schema:PowermillMachineTool");
                // LoadXml reloads the same XmlDocument instance, so the caller's reference now
                // sees the re-parsed tree.
                m_doc.LoadXml(m_doc.OuterXml);
            }

            // now we are able to fetch all dmt paths from a file
            XmlNamespaceManager nsm = new XmlNamespaceManager(m_doc.NameTable);
            // The prefix only has to map to the same URI as the document's default namespace;
            // XPath cannot match default-namespace elements without a prefix.
            nsm.AddNamespace("pm", "x-schema:PowermillMachineTool");
            m_dmtEntries = GetDmtEntries(m_doc, nsm, m_sDirectory);
        }

        /// <summary>
        /// The Uri constructor throws on strings that are not absolute URIs, so only BaseURI values
        /// are passed here.
        /// </summary>
        private static string UriToPath(string a_sUri) {
            if (string.IsNullOrEmpty(a_sUri)) {
                return string.Empty;
            }
            return new Uri(a_sUri).LocalPath;
        }

        /// <summary>
        /// The directory for relative DMT paths is taken from this file's location.
        /// </summary>
        public domKinematicsDataProvider(string a_sFile) {
            string sFile = File.ReadAllText(a_sFile);
            m_doc.LoadXml(sFile);
            PrepareDocument(a_sFile);
        }
        
        /// <summary>
        /// Duplicate FILE values are removed before their paths are resolved, and references whose
        /// resolved file does not exist are dropped silently. Two FILE values that differ only in
        /// slash direction give the same key, and ToDictionary throws ArgumentException on a
        /// duplicate key.
        /// </summary>
        public static Dictionary<string, uLazyWrapper<Stream>> GetDmtEntries(XmlDocument a_doc, XmlNamespaceManager a_nsm, string a_sDirectory) {
            var paths =
                from file in a_doc.SelectNodes("//pm:path", a_nsm).Cast<XmlElement>().Select(e => e.GetAttribute("FILE")).Distinct()
                let path = GetDmtPath(file, a_sDirectory)
                where File.Exists(path)
                select new {
                    // The key keeps the FILE text as written, with only backslashes turned into
                    // forward slashes. The prefix is not stripped and the directory is not added.
                    path = file.Replace('\\', '/'),
                    data = new uLazyWrapper<Stream>(() => File.OpenRead(path))
                };
            
            // Each value is lazy: nothing is opened here, and a file is opened only when its
            // wrapper is evaluated.
            return paths.ToDictionary(p => p.path, p => p.data);
        }

        /// <summary>
        /// The separators are switched to the host platform's style first. Example on Unix:
        /// "geometry\base.dmt" with directory "/m" becomes "/m/geometry/base.dmt".
        /// </summary>
        public static string GetDmtPath(string a_sPath, string a_sDirectory) {
            string sPath = a_sPath;
            if (Environment.OSVersion.Platform != PlatformID.Unix) { // running on Windows
                sPath = sPath.Replace('/', '\\');
            } else {
                sPath = sPath.Replace('\\', '/');
            }
            // The prefix has no slashes, so the separator replacement above does not change it.
            // The rest of the path is returned as is, without the directory, and Substring(7)
            // drops exactly the seven prefix characters.
            if (sPath.StartsWith("PMPost:")) {
                return sPath.Substring(7); // cutting of prefix
            }
            // If sPath is already rooted, Path.Combine returns it unchanged and ignores the
            // directory.
            return Path.Combine(a_sDirectory, sPath);
        }


        #region IKinematicsDataProvider Members

        /// <summary>
        /// Returns the prepared document itself, including the POST attribute and namespace
        /// changes.
        /// </summary>
        public XmlDocument GetMtd() {
            return m_doc;
        }

        public Dictionary<string, uLazyWrapper<Stream>> DmtEntries {
            get {
                return m_dmtEntries;
            }
        }

        #endregion
    }
}
