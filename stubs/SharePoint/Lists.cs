// Stand-in for SharePoint's lists: kept in memory, with their files written under the site so that it serves them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Web;
using System.Xml.Linq;

namespace Microsoft.SharePoint
{
    /// <summary>
    /// Keeps lists and their rows in memory as hashtables. An item is a copy of its row, numbered
    /// from 1, and Update writes it back through the fields' validation. Picture library files go
    /// to disk under the site, with their size recorded.
    /// </summary>
    public enum SPListTemplateType
    {
        GenericList = 100,
        PictureLibrary = 109
    }

    public class SPListCollection
    {
        private readonly List<SPList> lists = new List<SPList>();
        private readonly SPWeb web;

        internal SPListCollection(SPWeb web)
        {
            this.web = web;
        }

        public SPList this[string title]
        {
            get
            {
                var list = lists.Find(l => l.Title == title);
                if (list == null)
                    throw new ArgumentException("List '" + title + "' does not exist.");
                return list;
            }
        }

        public SPList this[Guid id] { get { return lists.Find(l => l.ID == id); } }

        public Guid Add(string title, string description, SPListTemplateType templateType)
        {
            var list = templateType == SPListTemplateType.PictureLibrary ? new SPPictureLibrary() : new SPList();
            list.ParentWeb = web;
            list.Title = title;
            list.Description = description;
            lists.Add(list);
            return list.ID;
        }
    }

    public class SPList
    {
        internal readonly List<Hashtable> Rows = new List<Hashtable>();

        internal SPList()
        {
            ID = Guid.NewGuid();
            Fields = new SPFieldCollection { List = this };
        }

        public Guid ID { get; private set; }
        public string Title { get; internal set; }
        public string Description { get; set; }
        public bool OnQuickLaunch { get; set; }
        public SPWeb ParentWeb { get; internal set; }
        public SPFieldCollection Fields { get; private set; }

        // Lists live in memory: a change is kept as it is made.
        public void Update()
        {
        }

        /// <summary>
        /// SharePoint saves a new item only when Update is called, but this stub stores an empty
        /// row at once, so an item that is never updated still takes an id and is seen by GetItems.
        /// </summary>
        public SPListItem AddItem()
        {
            Rows.Add(new Hashtable());
            return new SPListItem(this, Rows.Count);
        }

        public SPListItem GetItemById(int id)
        {
            return new SPListItem(this, id);
        }

        // Evaluates <Where><Eq><FieldRef Name='...' /><Value>...</Value></Eq></Where>.
        public List<SPListItem> GetItems(SPQuery query)
        {
            var eq = XElement.Parse(query.Query).Element("Eq");
            var name = (string)eq.Element("FieldRef").Attribute("Name");
            var value = (string)eq.Element("Value");
            return Enumerable.Range(1, Rows.Count).Where(id => Convert.ToString(Rows[id - 1][name]) == value).Select(GetItemById).ToList();
        }
    }

    public class SPDocumentLibrary : SPList
    {
        internal SPDocumentLibrary()
        {
            RootFolder = new SPFolder { Files = new SPFileCollection(this) };
        }

        public SPFolder RootFolder { get; private set; }
    }

    public class SPPictureLibrary : SPDocumentLibrary
    {
    }

    public class SPFolder
    {
        public SPFileCollection Files { get; internal set; }
    }

    public class SPFileCollection
    {
        private readonly SPDocumentLibrary library;

        internal SPFileCollection(SPDocumentLibrary library)
        {
            this.library = library;
        }

        /// <summary>
        /// overwrite is ignored and an existing file is replaced, whereas SharePoint refuses to
        /// replace a file when it is false.
        /// </summary>
        public SPFile Add(string urlOfFile, byte[] file, bool overwrite)
        {
            var url = library.Title + "/" + urlOfFile;
            Directory.CreateDirectory(Path.Combine(HttpRuntime.AppDomainAppPath, library.Title));
            File.WriteAllBytes(Path.Combine(HttpRuntime.AppDomainAppPath, url), file);
            var item = library.AddItem();
            item["FileLeafRef"] = urlOfFile;
            if (library is SPPictureLibrary)
                using (var image = Image.FromStream(new MemoryStream(file)))
                {
                    item["ImageWidth"] = image.Width;
                    item["ImageHeight"] = image.Height;
                }
            item.Update();
            return new SPFile { Url = url };
        }
    }

    public class SPFile
    {
        public string Url { get; internal set; }

        // The file was stored when it was added.
        public void Update()
        {
        }
    }

    public class SPQuery
    {
        public string Query { get; set; }
    }

    // A copy of a list's row; Update() validates it through the list's fields and stores it.
    public class SPListItem : Hashtable
    {
        private readonly SPList list;
        private readonly int id;

        internal SPListItem(SPList list, int id) : base(list.Rows[id - 1])
        {
            this.list = list;
            this.id = id;
        }

        public void Update()
        {
            foreach (var field in list.Fields)
                this[field.InternalName] = field.GetValidatedString(this[field.InternalName]);
            list.Rows[id - 1] = new Hashtable(this);
        }
    }
}
