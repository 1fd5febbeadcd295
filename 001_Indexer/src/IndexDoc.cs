/*
 * Keeps the on-disk index cache as an XML document whose index root holds one file element per
 * scanned file. Refresh rebuilds the tree from Details objects and WriteToFile saves it.
 * PrepareListViewItems reads the tree back and sorts the entries into caller-supplied lists for
 * surface, downhole, unsupported and hidden files. Refresh and WriteToFile lock the document
 * itself, so a rebuild and a save do not interleave. PrepareListViewItems takes no such lock and
 * locks each target list instead.
 */
namespace Indexer
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;
    using System.Runtime.Versioning;
    using System.Security.Permissions;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml.Linq;
    using System.Xml.XPath;

    public class IndexDoc : XDocument
    {
        // Methods
        public IndexDoc(XDocument xdoc) : base(xdoc)
        {
            // Copies the loaded document and rejects it unless the root's version attribute parses
            // as a number of at least 1.0. The parameterless constructor creates an empty index at
            // version 1.0.
            var version = xdoc.Root.Attribute("version");
            if (version.Value == null || float.Parse(version.Value) < 1.0)
            {
                throw new ArgumentException("Cache file is invalid version");
            }
        }

        public IndexDoc() : base(new XDocument(new XElement("index", new XAttribute("version", "1.0"))))
        {
        }

        /// <summary>
        /// Removing all children first makes the tree match exactly the given items, with null and
        /// missing entries left out. The file name is stored Base64-encoded, and the unsupported
        /// flag is written only when true. An item that throws while being added is skipped unless
        /// a debugger is attached.
        /// </summary>
        public void Refresh(IEnumerable<Details> items)
        {
            lock (this)
            {
                // get rid of everything
                Root.RemoveNodes();

                foreach (Details info in items)
                {
                    if (info == null || info.Missing) // should never be null
                    {
                        continue;
                    }

                    try
                    {
                        XElement element = new XElement("file", new XAttribute("filename", info.FileName.Encode64()));
                        if (info.Unsupported)
                        {
                            element.SetAttributeValue("unsupported", true);
                        }
                        element.SetAttributeValue("serial", info.Serial);
                        element.Add(GetIndexItems(info));
                        Root.Add(element);
                    }
                    catch (Exception)
                    {
                        if (Debugger.IsAttached)
                        {
                            throw;
                        }
                    }
                }
            }
        }

        public void WriteToFile(string targetPath)
        {
            lock (this)
            {
                // Saving to a uniquely named temp file first means a failed save does not touch
                // the target. Any error from the save, the delete or the move is swallowed unless
                // a debugger is attached.
                string file = Path.Combine(Path.GetTempPath(), String.Format("index.{0:N}.xml", Guid.NewGuid()));
                try
                {
                    Save(file);
                    if (File.Exists(targetPath))
                    {
                        File.Delete(targetPath);
                    }
                    File.Move(file, targetPath);
                }
                catch (Exception)
                {
                    if (Debugger.IsAttached)
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the details child. Version is stored as plain text, while company, UWI and test
        /// description are Base64-encoded. It also holds the cmp flag and the last write time as
        /// DateTime.ToBinary text, so the Kind survives the round trip through FromBinary.
        /// </summary>
        private XElement GetIndexItems(Details info)
        {
            XElement el = new XElement("details");

            //https://stackoverflow.com/questions/2335832/the-best-way-to-convert-string-to-byte-array
            //https://stackoverflow.com/questions/5500435/conversion-from-byte-to-string-c-sharp
            //https://stackoverflow.com/questions/1481106/invalidcastexception-with-string-encoding-windows-1252
            Encoding cp1252 = Encoding.GetEncoding(1252);
            Encoding utf8 = Encoding.UTF8;
            // The file name is taken through Windows-1252 and back, so characters that code page
            // cannot hold are replaced by the encoding's fallback. The result is only written;
            // reading uses the Base64 filename attribute.
            byte[] utfBytes = utf8.GetBytes(info.FileName);
            byte[] toBytes = Encoding.Convert(utf8, cp1252, utfBytes);
            byte[] fromBytes = Encoding.Convert(cp1252, utf8, toBytes);
            string utfStr = utf8.GetString(fromBytes);
            el.SetAttributeValue("file1252", utfStr);

            el.SetAttributeValue("version", info.Version);
            el.SetAttributeValue("company", info.Company.Encode64());
            el.SetAttributeValue("uwi", info.UWI.Encode64());
            el.SetAttributeValue("lastwrite", info.LastWriteTime.ToBinary().ToString());
            el.SetAttributeValue("cmp", info.IsCMP);
            el.SetAttributeValue("testDesc", info.TestDescription.Encode64());
            return el;
        }
        /// <summary>
        /// Decodes each file entry and keeps only those under the directory: with subfolders, any
        /// path starting with it; without, only files directly in it. Each kept entry becomes a new
        /// Details. Any earlier entry for the same file name is first removed from the target list,
        /// so a second call replaces entries rather than duplicating them. Any exception silently
        /// stops the whole pass and keeps the entries added so far.
        /// </summary>
        public void PrepareListViewItems(string directory, bool subfolders, List<Details> itemsSurface, List<Details> itemsDownhole, List<Details> itemsUnsupported, List<Details> itemsHidden)
        {
            try
            {
                var items = this.XPathSelectElements("index/file");
                foreach (XElement element in items)
                {
                    string filename = element.Attribute("filename").Value.Decode64();
                    if (subfolders)
                    {
                        if (!filename.StartsWith(directory))
                        {
                            continue;
                        }
                    }
                    else
                    {
                        try
                        {
                            // Without subfolders, the path up to and including the last separator
                            // must equal the directory exactly, so directory has to end with a
                            // separator.
                            if (filename.Substring(0, filename.LastIndexOf(Path.DirectorySeparatorChar) + 1) != directory)
                            {
                                continue;
                            }
                        }
                        catch { }
                    }
                    var attribUnsupported = element.Attribute("unsupported");
                    var detailElement = element.Element("details");
                    DateTime fileLastModified = DateTime.FromBinary(long.Parse(detailElement.Attribute("lastwrite").Value));
                    bool downhole = false;

                    if (attribUnsupported == null || !bool.Parse(attribUnsupported.Value))
                    {
                        string sn = element.Attribute("serial").Value;
                        bool isCMP = bool.Parse(detailElement.Attribute("cmp").Value);
                        // CMP files are hidden when CMP is off, and all other files when BIN is
                        // off. Hidden entries go to their own list instead of the surface or
                        // downhole lists.
                        bool hiddenByCMPBIN = (isCMP && !Program.DoCMP) || (!isCMP && !Program.DoBIN);
                        string version = detailElement.Attribute("version").Value;
                        string customer = detailElement.Attribute("company").Value.Decode64();
                        string uwi = detailElement.Attribute("uwi").Value.Decode64();
                        string testDesc = detailElement.Attribute("testDesc").Value.Decode64();
                        int id = 0;
                        // The first four characters of the version are read as a tool id. An id in
                        // the surface list, such as 9003, leaves downhole false, while any other
                        // parsed id marks the file downhole. A non-numeric prefix leaves it
                        // surface.
                        if (int.TryParse(version.Substring(0, 4), out id))
                        {
                            downhole = !ToolInfo.IsSurface(id);
                        }
                        var fileInfo = new Details(filename, sn, version, uwi, null, customer, string.Empty, downhole, testDesc);
                        // Missing means the file is gone from disk. Expired means the last write
                        // time on disk is newer than the cached one.
                        fileInfo.Missing = !File.Exists(filename);
                        fileInfo.Expired = fileInfo.LastWriteTime > fileLastModified;

                        if (hiddenByCMPBIN)
                        {
                            lock (itemsHidden)
                            {
                                itemsHidden.RemoveAll(x => x.FileName == filename);
                                itemsHidden.Add(fileInfo);
                            }
                        }
                        else
                        {
                            if (!downhole)
                            {
                                lock (itemsSurface)
                                {
                                    itemsSurface.RemoveAll(x => x.FileName == filename);
                                    itemsSurface.Add(fileInfo);
                                }
                            }
                            else
                            {
                                lock (itemsDownhole)
                                {
                                    itemsDownhole.RemoveAll(x => x.FileName == filename);
                                    itemsDownhole.Add(fileInfo);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Unsupported entries carry only the file name, with no serial or
                        // metadata, and always go to the unsupported list.
                        var fileInfo = new Details(filename, string.Empty, string.Empty, string.Empty, null, string.Empty, string.Empty, false, string.Empty);
                        fileInfo.Unsupported = true;
                        fileInfo.Missing = !File.Exists(filename);
                        fileInfo.Expired = fileInfo.LastWriteTime > fileLastModified;
                        lock (itemsUnsupported)
                        {
                            itemsUnsupported.RemoveAll(x => x.FileName == filename);
                            itemsUnsupported.Add(fileInfo);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
