/*
 * Keeps a 16x16 and a 32x32 image list in step, plus a hash from a key to the shared index of an
 * entry. Keys are a system name, a file extension, or an extension followed by ".lnk".
 * InitSystemIcons must run first: it clears everything and loads the named shell icons, and
 * GetIconImageIndex reads "Closed Folder" and "Unknown" from them. Each time GetIconImageIndex
 * asks the shell for an icon, it appends one image to each list, so an index taken from the hash
 * is valid in both. Results are cached per extension, but ".exe" icons are fetched on every call
 * and never cached.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;

namespace MightySync
{
    public class IconManager : System.ComponentModel.Component
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList ilSystemIcons;
        private System.Windows.Forms.ImageList ilSmallIcons;
        private System.Windows.Forms.ImageList ilLargeIcons;
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ilSystemIcons = new System.Windows.Forms.ImageList(this.components);
            this.ilSmallIcons = new System.Windows.Forms.ImageList(this.components);
            this.ilLargeIcons = new System.Windows.Forms.ImageList(this.components);
            // 
            // ilSystemIcons
            // 
            this.ilSystemIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.ilSystemIcons.ImageSize = new System.Drawing.Size(16, 16);
            this.ilSystemIcons.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ilSmallIcons
            // 
            this.ilSmallIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.ilSmallIcons.ImageSize = new System.Drawing.Size(16, 16);
            this.ilSmallIcons.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ilLargeIcons
            // 
            this.ilLargeIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.ilLargeIcons.ImageSize = new System.Drawing.Size(32, 32);
            this.ilLargeIcons.TransparentColor = System.Drawing.Color.Transparent;

        }

        public ImageList SystemIcons
        {
            get
            {
                return ilSystemIcons;
            }
        }

        public ImageList SmallIcons
        {
            get
            {
                return ilSmallIcons;
            }
        }

        public ImageList LargeIcons
        {
            get
            {
                return ilLargeIcons;
            }
        }

        /// <summary>
        /// Maps each key to an int index that is valid in both ilSmallIcons and ilLargeIcons.
        /// </summary>
        public Hashtable SystemIconsHash = new Hashtable();
        public IconManager()
            : base()
        {
            InitializeComponent();
        }

        public IconManager(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }

        public int GetIconImageIndex(String path)
        {
            // An exact key match comes first, so a bare key such as ".txt" or "Closed Folder"
            // resolves straight away.
            if (SystemIconsHash.ContainsKey(path))
                return (int)SystemIconsHash[path];

            // Directory.Exists checks the local file system; any folder found there gets the
            // shared closed-folder icon.
            if (Directory.Exists(path))
            {
                // get the default folder icon
                return (int)SystemIconsHash["Closed Folder"];
            }

            String ext = Path.GetExtension(path);
            // A shortcut is cached by its target's extension. "report.doc.lnk" uses key
            // ".doc.lnk", while "Pictures.lnk" has no inner extension and uses "folder.lnk".
            if (ext == ".lnk")
            {
                String targetExt = Path.GetExtension(path.Substring(0, path.Length - 4));
                String toAdd = "";
                if (targetExt.Length <= 0)
                {
                    if (SystemIconsHash["folder.lnk"] != null)
                        return (int)SystemIconsHash["folder.lnk"];
                    toAdd = "folder.lnk";
                }
                else
                {
                    if (SystemIconsHash[targetExt + ext] != null)
                        return (int)SystemIconsHash[targetExt + ext];
                    toAdd = targetExt + ext;
                }

                if (toAdd.Length > 0)
                {
                    Icon sicon = ShellIcon.GetSmallIcon(path);
                    if (sicon == null)
                    {
                        // If the shell returns no small icon, the Unknown index is returned and
                        // nothing is cached, so the next call tries again.
                        return (int)SystemIconsHash["Unknown"];
                    }
                    if (sicon != null)
                        ilSmallIcons.Images.Add(sicon);
                    // The icon handle is released once the image has been added to the list.
                    Shell.DestroyIcon(sicon.Handle);

                    Icon licon = ShellIcon.GetLargeIcon(path);
                    // Without a large icon the small one stands in, so both lists keep the same
                    // indices.
                    if (licon != null)
                    {
                        ilLargeIcons.Images.Add(licon);
                        Shell.DestroyIcon(licon.Handle);
                    }
                    else
                        ilLargeIcons.Images.Add(ilSmallIcons.Images[ilSmallIcons.Images.Count - 1]);
                    // Records the index of the image pair just added.
                    SystemIconsHash.Add(toAdd, ilSmallIcons.Images.Count - 1);

                    return (int)SystemIconsHash[toAdd];
                }

            }
                // A name with no extension that is not a local folder, such as "README", gets the
                // Unknown icon.
                if (ext.Length <= 0 && !Directory.Exists(path))
            {
                return (int)SystemIconsHash["Unknown"];
            }

            // Each ".exe" reaches this branch on every call, so each call adds a new image pair.
            if (SystemIconsHash.ContainsKey(ext) == false || String.Compare(ext, ".exe", true) == 0)
            {
                Icon sicon = ShellIcon.GetSmallIcon(path);
                if (sicon == null)
                {
                    return (int)SystemIconsHash["Unknown"];
                }
                if (sicon != null)
                    ilSmallIcons.Images.Add(sicon);
                Shell.DestroyIcon(sicon.Handle);

                Icon licon = ShellIcon.GetLargeIcon(path);
                if (licon != null)
                {
                    ilLargeIcons.Images.Add(licon);
                    Shell.DestroyIcon(licon.Handle);
                }
                else
                    ilLargeIcons.Images.Add(ilSmallIcons.Images[ilSmallIcons.Images.Count - 1]);

                if (String.Compare(ext, ".exe", true) != 0)
                {
                    SystemIconsHash.Add(ext, ilSmallIcons.Images.Count - 1);
                }
                else
                    return ilSmallIcons.Images.Count - 1;
            }

            return (int)SystemIconsHash[ext];
        }

        /// <summary>
        /// If the small icon is missing nothing is added. The hash records the small-list index;
        /// without a large icon the small one stands in, so both lists keep the same indices.
        /// </summary>
        void AddSystemIcon(String name, ShellIcon.IconTypes iconType)
        {
            Icon icon = ShellIcon.GetShellIcon(iconType, false);
            if (icon == null)
                return;
            ilSmallIcons.Images.Add(icon);
            SystemIconsHash.Add(name, ilSmallIcons.Images.Count - 1);

            Icon large = ShellIcon.GetShellIcon(iconType, true);
            ilLargeIcons.Images.Add(large != null ? large : icon);
        }

        /// <summary>
        /// Clears both lists and the hash, so indices restart at 0 in the order of the calls below.
        /// A name whose shell icon is missing gets no entry.
        /// </summary>
        public void InitSystemIcons()
        {
            SystemIconsHash.Clear();
            ilSmallIcons.Images.Clear();
            ilLargeIcons.Images.Clear();

            AddSystemIcon("My Computer", ShellIcon.IconTypes.MyComputer);
            AddSystemIcon("Removable Media", ShellIcon.IconTypes.Removable);
            AddSystemIcon("Network Drive", ShellIcon.IconTypes.NetworkDrive);
            AddSystemIcon("Local Disk", ShellIcon.IconTypes.HDD);
            AddSystemIcon("CD", ShellIcon.IconTypes.CDROM);

            AddSystemIcon("Closed Folder", ShellIcon.IconTypes.FolderClosed);
            AddSystemIcon("Unknown", ShellIcon.IconTypes.UnknownFileType);

            AddSystemIcon("My Documents", ShellIcon.IconTypes.StartMenuDocuments);
            AddSystemIcon("Recycle Bin Empty", ShellIcon.IconTypes.RecycleBinEmpty);
            AddSystemIcon("Recycle Bin Full", ShellIcon.IconTypes.RecycleBinFull);
            AddSystemIcon("Desktop", ShellIcon.IconTypes.Desktop);
            AddSystemIcon("Network Neighborhood", ShellIcon.IconTypes.NetworkNeighborhood);

            AddSystemIcon("Folder Shortcut", ShellIcon.IconTypes.RecycleBinEmpty);
        }

        /// <summary>
        /// The key must already be in the hash; a missing key returns null, and the int cast
        /// throws.
        /// </summary>
        public int GetSystemIconIndex(String key)
        {
            return (int)SystemIconsHash[key];
        }
    }

  
} //end of root namespace
