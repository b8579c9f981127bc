using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using FendeZo.Utility;
using FendeZo.Utility.Controls;
using FendeZo.Utility.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.Win32;

namespace FendeZo.Services
{
	internal sealed class AboutBox : BaseDialog
	{
		internal AboutBox()
		{
			InitializeComponent();
			// Replaces the designer's fixed Segoe UI fonts with the dialog's own font family at
			// the same sizes.
			titleTextLabel.Font = new Font(this.Font.FontFamily, 16);
			warningLabel.Font = new Font(this.Font.FontFamily, 8.5f);
		}

		internal void PopulateContent()
		{
			prodInfoLabel1.Text = ProductStrings.ProductBanner2015;
			warningLabel.Text = ProductStrings.CopyrightWarning;
			// Products load before the selection below, so there is an item to select.
			LoadInstalledProducts();
			if (productList.Items.Count > 0)
			{
				// Setting the index raises SelectedIndexChanged, so the first product's details
				// and icon appear immediately.
				productList.SelectedIndex = 0;
			}
			LoadRegistration();
			LoadTitle();
		}

		private void LoadTitle()
		{
			Guid package = new Guid("{7e361fa5-5f74-4e66-aa8c-6de4f29de022}");
			IServiceProvider serviceProvider = this.GetServiceProvider();
			// Without a service provider or shell service it returns early, leaving the designer's
			// title text and no icon.
			if (((serviceProvider == null) ? null : (serviceProvider.GetService(typeof(IVsShell)) as IVsShell)) == null)
			{
				return;
			}
			IVsResourceManager manager = serviceProvider.GetService(typeof(SVsResourceManager)) as IVsResourceManager;
			IntPtr hIcon;
			Image image = null;
			// The native handle is copied into a bitmap and then destroyed, so the image outlives
			// the handle.
			if (TryLoadResourceIcon(manager, package, "#1200", 32, out hIcon))
			{
				image = ConvertIconToImage(hIcon);
				DestroyIcon(hIcon);
			}
			titleLabel.Image = image;
			this.titleTextLabel.Text = ProductStrings.WildStarProductTitle;
		}

		/// <summary>
		/// Builds the licensee text as the user name, then PIDKEY and ProductID, each on its own
		/// line only when non-blank. For example, UserName "A", a blank PIDKEY and ProductID "X"
		/// give "A", newline, "X".
		/// </summary>
		private void LoadRegistration()
		{
			using (RegistryKey key = this.GetServiceProvider().OpenRegistryKey("Registration"))
			{
				string username = key.GetValue("UserName") as string;
				string pid = key.GetValue("PIDKEY") as string;
				if (!string.IsNullOrWhiteSpace(pid))
				{
					username = username + Environment.NewLine + pid;
				}
				string prodid = key.GetValue("ProductID") as string;
				if (!string.IsNullOrWhiteSpace(prodid))
				{
					username = username + Environment.NewLine + prodid;
				}
				this.registerText.Text = username;
			}
		}

		private void LoadInstalledProducts()
		{
			IServiceProvider serviceProvider = this.GetServiceProvider();
			IVsShell vsShell = ((serviceProvider == null) ? null : (serviceProvider.GetService(typeof(IVsShell)) as IVsShell));
			if (vsShell == null)
			{
				return;
			}
			RegistryKey installedProducts = null;
			RegistryKey productKey = null;
			try
			{
				// BeginUpdate is paired with EndUpdate in the outer finally, so the list redraws
				// even if enumeration throws.
				this.productList.BeginUpdate();
				installedProducts = this.GetServiceProvider().OpenRegistryKey("InstalledProducts");
				string[] subKeys = installedProducts.GetSubKeyNames();
				IVsResourceManager manager = serviceProvider.GetService(typeof(SVsResourceManager)) as IVsResourceManager;
				ListBox.ObjectCollection items = this.productList.Items;
				items.Clear();
				foreach (string productName in subKeys)
				{
					try
					{
						productKey = installedProducts.OpenSubKey(productName, false);
						Guid packageId = new Guid(productKey.GetValue("Package") as string);
						int isInstalled = 0;
						// Skips the entry when the query fails (nonzero result) or reports the
						// package as not installed.
						if (vsShell.IsPackageInstalled(ref packageId, out isInstalled) != 0 || isInstalled == 0)
						{
							continue;
						}
						IVsPackage package = null;
						// Only a package that is already loaded is asked for its product info;
						// otherwise the registry values below are used.
						IVsInstalledProduct product = ((vsShell.IsPackageLoaded(ref packageId, out package) != 0) ? null : (package as IVsInstalledProduct));
						string name;
						string id;
						string details;
						string icon;
						if (product != null && product.OfficialName(out name) == 0)
						{
							product.ProductID(out id);
							product.ProductDetails(out details);
							uint idIco;
							// Turns the numeric icon id into a "#"-prefixed string, the form
							// TryLoadResourceIcon accepts.
							icon = ((product.IdIcoLogoForAboutbox(out idIco) != 0) ? null : string.Concat("#", idIco));
						}
						else
						{
							// The key's default value names the product; if it cannot be resolved,
							// the subkey name is used.
							name = this.LoadResourceString(manager, packageId, productKey.GetValue(null)) ?? productName;
							id = this.LoadResourceString(manager, packageId, productKey.GetValue("PID")) ?? "";

							details = this.LoadResourceString(manager, packageId, productKey.GetValue("ProductDetails")) ?? "";
							icon = productKey.GetValue("LogoID") as string;
						}
						// Description holds the product ID, Path holds the icon resource id, and
						// Kind holds the details, falling back to the name; blank values become
						// null.
						ItemDescriptor item = new ItemDescriptor
						{
							Id = packageId,
							Name = name,
							Description = (string.IsNullOrWhiteSpace(id) ? null : id),
							Path = (string.IsNullOrWhiteSpace(icon) ? null : icon),
							Kind = (string.IsNullOrWhiteSpace(details) ? name : details)
						};
						items.Add(item);
					}
					catch
					{
					}
					finally
					{
						// Runs after a continue or a thrown entry as well, and clearing the field
						// keeps a later iteration from closing a stale key.
						if (productKey != null)
						{
							productKey.Close();
							productKey = null;
						}
					}
				}
			}
			catch
			{
			}
			finally
			{
				if (installedProducts != null)
				{
					installedProducts.Close();
				}
				this.productList.EndUpdate();
			}
		}

		/// <summary>
		/// Null or empty input gives null, and text not starting with '#' is returned as is.
		/// Otherwise the whole "#id" string is loaded from the package's resources, and null is
		/// returned if that fails. For example, "Tools" returns "Tools", while "#" alone returns
		/// null.
		/// </summary>
		private string LoadResourceString(IVsResourceManager manager, Guid package, object value)
		{
			string id = value as string;
			string result;
			if (id == null || id.Length == 0)
			{
				result = null;
			}
			else if (id[0] != '#')
			{
				result = id;
			}
			else if (manager == null || package == null || string.IsNullOrWhiteSpace(id.Substring(1)))
			{
				result = null;
			}
			else
			{
				string t;
				result = ((manager.LoadResourceString(ref package, -1, id, out t) == 0) ? t : null);
			}
			return result;
		}

		/// <summary>
		/// KeyPreview, set in InitializeComponent, lets the form see Escape even when a child
		/// control has focus.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.KeyCode == Keys.Escape)
			{
				this.Close();
			}
		}

		private void OkButton_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void ProductList_SelectedIndexChanged(object sender, EventArgs e)
		{
			ListBox list = productList;
			int selectedIndex = list.SelectedIndex;
			ListBox.ObjectCollection items = list.Items;
			if (selectedIndex > items.Count)
			{
				detailIcon.Image = null;
				detailText.Text = null;
				return;
			}
			ItemDescriptor item = items[selectedIndex] as ItemDescriptor;
			if (item == null)
			{
				detailIcon.Image = null;
				detailText.Text = null;
				return;
			}
			detailText.Text = item.Kind;
			// The bitmap is cached on the item, so later selections reuse it; if loading fails,
			// the next selection tries again.
			if (item.Icon == null)
			{
				IServiceProvider serviceProvider = this.GetServiceProvider();
				IVsResourceManager manager = ((serviceProvider == null) ? null : (serviceProvider.GetService(typeof(SVsResourceManager)) as IVsResourceManager));
				IntPtr hIcon;
				if (TryLoadResourceIcon(manager, item.Id, item.Path, 32, out hIcon))
				{
					item.Icon = ConvertIconToImage(hIcon);
					DestroyIcon(hIcon);
				}
			}
			detailIcon.Image = item.Icon;
		}

		/// <summary>
		/// Copies the banner line by line, then the installed version, then each product's name and
		/// ID followed by its details, with products separated by blank lines.
		/// </summary>
		private void CopyButton_Click(object sender, EventArgs e)
		{
			StringBuilder sb = new StringBuilder(16384);
			string label = prodInfoLabel1.Text;
			int length = label.Length;
			int position = 0;
			while (position < length)
			{
				while (position < length && !label[position].IsNL())
				{
					sb.Append(label[position]);
					position++;
				}
				// Consecutive characters for which IsNL is true collapse into one AppendLine, so
				// "a\r\nb" yields two lines, not three.
				while (position < length && label[position].IsNL())
				{
					position++;
				}
				sb.AppendLine();
			}
			sb.AppendLine();
			sb.Append("Installed Version: ");
			sb.AppendLine(GlobalAssembly.ProductSuffix).AppendLine();
			ListBox.ObjectCollection items = this.productList.Items;
			length = items.Count;
			for (int j = 0; j < length; j++)
			{
				// A failing item is skipped so the rest are still copied.
				try
				{
					ItemDescriptor item = items[j] as ItemDescriptor;
					if (item != null)
					{
						sb.Append(item.Name);
						if (!string.IsNullOrWhiteSpace(item.Description))
						{
							sb.Append("   ").Append(item.Description);
						}
						sb.AppendLine();
						sb.AppendLine(item.Kind);
						sb.AppendLine();
					}
				}
				catch
				{
				}
			}
			try
			{
				// Clipboard failures are swallowed, leaving the clipboard unchanged.
				Clipboard.SetText(sb.ToString());
			}
			catch
			{
			}
		}

		private void SystemButton_Click(object sender, EventArgs e)
		{
			System.Diagnostics.Process.Start("msinfo32");
		}

		/// <summary>
		/// Loads only ids of the form "#" followed by non-blank text. On success the caller owns
		/// hIcon and must free it with DestroyIcon; on failure hIcon is reset to zero.
		/// </summary>
		internal bool TryLoadResourceIcon(IVsResourceManager manager, Guid package, object resourceId, int size, out IntPtr hIcon)
		{
			hIcon = IntPtr.Zero;
			string id = resourceId as string;
			if (manager != null && package != null && id != null && id.Length != 0 && id[0] == '#' && !string.IsNullOrWhiteSpace(id.Substring(1)) && manager.LoadResourceIcon(ref package, -1, id, size, size, out hIcon) == 0)
			{
				return true;
			}
			hIcon = IntPtr.Zero;
			return false;
		}

		/// <summary>
		/// Draws the icon onto a new transparent bitmap of the same size, giving an Image that does
		/// not depend on the handle.
		/// </summary>
		internal Image ConvertIconToImage(IntPtr hIcon)
		{
			Icon icon = Icon.FromHandle(hIcon);
			if (icon == null)
			{
				return null;
			}
			Bitmap bitmap = new Bitmap(icon.Width, icon.Height);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.Clear(Color.Transparent);
				g.DrawIcon(icon, new Rectangle(0, 0, icon.Width, icon.Height));
			}
			return bitmap;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The banner and placeholder warning text set here are replaced when PopulateContent runs.
		/// </summary>
		private void InitializeComponent()
		{
			this.okButton = new Button();
			this.systemButton = new Button();
			this.copyButton = new Button();
			this.headerPanel = new Panel();
			this.titleTextLabel = new Label();
			this.registerText = new TextBox();
			this.registerLabel = new Label();
			this.titleLabel = new Label();
			this.prodInfoLabel1 = new Label();
			this.productList = new ListBox();
			this.installedProductsLabel = new Label();
			this.productDetailsLabel = new Label();
			this.warningLabel = new Label();
			this.prodInfoLabel2 = new Label();
			this.detailPanel = new FormsPanelAs();
			this.detailTextPanel = new Panel();
			this.detailText = new RichTextBox();
			this.detailIcon = new Label();
			this.headerPanel.SuspendLayout();
			this.detailPanel.SuspendLayout();
			this.detailTextPanel.SuspendLayout();
			base.SuspendLayout();
			this.okButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.okButton.Location = new Point(663, 484);
			this.okButton.Name = "okButton";
			this.okButton.Size = new Size(100, 27);
			this.okButton.TabIndex = 0;
			this.okButton.Text = "OK";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new EventHandler(this.OkButton_Click);
			this.systemButton.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.systemButton.Location = new Point(663, 207);
			this.systemButton.Name = "systemButton";
			this.systemButton.Size = new Size(100, 27);
			this.systemButton.TabIndex = 3;
			this.systemButton.Text = "&System Info";
			this.systemButton.UseVisualStyleBackColor = true;
			this.systemButton.Click += new EventHandler(this.SystemButton_Click);
			this.copyButton.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.copyButton.Location = new Point(663, 174);
			this.copyButton.Name = "copyButton";
			this.copyButton.Size = new Size(100, 27);
			this.copyButton.TabIndex = 2;
			this.copyButton.Text = "&Copy Info";
			this.copyButton.UseVisualStyleBackColor = true;
			this.copyButton.Click += new EventHandler(this.CopyButton_Click);
			this.headerPanel.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			this.headerPanel.BackColor = Color.FromArgb(253, 253, 255);
			this.headerPanel.Controls.Add(this.titleTextLabel);
			this.headerPanel.Controls.Add(this.registerText);
			this.headerPanel.Controls.Add(this.registerLabel);
			this.headerPanel.Controls.Add(this.titleLabel);
			this.headerPanel.Location = new Point(0, 0);
			this.headerPanel.Name = "headerPanel";
			this.headerPanel.Size = new Size(774, 70);
			this.headerPanel.TabIndex = 4;
			this.titleTextLabel.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			this.titleTextLabel.BackColor = Color.Transparent;
			this.titleTextLabel.Font = new Font("Segoe UI", 16f);
			this.titleTextLabel.ForeColor = Color.FromArgb(48, 48, 48);
			this.titleTextLabel.Location = new Point(53, 1);
			this.titleTextLabel.Name = "titleTextLabel";
			this.titleTextLabel.Padding = new Padding(0, 8, 0, 0);
			this.titleTextLabel.Size = new Size(436, 68);
			this.titleTextLabel.TabIndex = 3;
			this.titleTextLabel.Text = ProductStrings.UniversalProductName;
			this.titleTextLabel.TextAlign = (ContentAlignment.MiddleLeft);
			this.titleTextLabel.UseCompatibleTextRendering = true;
			this.registerText.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.registerText.BackColor = Color.FromArgb(253, 253, 255);
			this.registerText.BorderStyle = BorderStyle.None;
			this.registerText.Location = new Point(498, 26);
			this.registerText.Multiline = true;
			this.registerText.Name = "registerText";
			this.registerText.Size = new Size(268, 40);
			this.registerText.TabIndex = 2;
			this.registerLabel.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.registerLabel.BackColor = Color.Transparent;
			this.registerLabel.ForeColor = Color.FromArgb(76, 105, 162);
			this.registerLabel.Location = new Point(498, 9);
			this.registerLabel.Name = "registerLabel";
			this.registerLabel.Size = new Size(268, 18);
			this.registerLabel.TabIndex = 0;
			this.registerLabel.Text = "Licensed to:";
			this.registerLabel.UseCompatibleTextRendering = true;
			this.titleLabel.Font = new Font("Segoe UI", 8.5f);
			this.titleLabel.ForeColor = Color.FromArgb(84, 84, 84);
			this.titleLabel.ImageAlign = (ContentAlignment.MiddleLeft);
			this.titleLabel.Location = new Point(11, 1);
			this.titleLabel.Name = "titleLabel";
			this.titleLabel.Size = new Size(463, 68);
			this.titleLabel.TabIndex = 16;
			this.titleLabel.UseCompatibleTextRendering = true;
			this.prodInfoLabel1.BackColor = Color.Transparent;
			this.prodInfoLabel1.Location = new Point(9, 86);
			this.prodInfoLabel1.Name = "prodInfoLabel1";
			this.prodInfoLabel1.Size = new Size(374, 66);
			this.prodInfoLabel1.TabIndex = 5;
			this.prodInfoLabel1.Text = ProductStrings.ProductBanner2010;
			this.productList.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			this.productList.FormattingEnabled = true;
			this.productList.ItemHeight = 15;
			this.productList.Location = new Point(11, 175);
			this.productList.Name = "productList";
			this.productList.Size = new Size(644, 124);
			this.productList.TabIndex = 1;
			this.productList.SelectedIndexChanged += new EventHandler(this.ProductList_SelectedIndexChanged);
			this.installedProductsLabel.BackColor = Color.Transparent;
			this.installedProductsLabel.Location = new Point(9, 153);
			this.installedProductsLabel.Name = "installedProductsLabel";
			this.installedProductsLabel.Size = new Size(285, 16);
			this.installedProductsLabel.TabIndex = 12;
			this.installedProductsLabel.Text = "Installed products:";
			this.installedProductsLabel.UseCompatibleTextRendering = true;
			this.productDetailsLabel.BackColor = Color.Transparent;
			this.productDetailsLabel.Location = new Point(9, 308);
			this.productDetailsLabel.Name = "productDetailsLabel";
			this.productDetailsLabel.Size = new Size(285, 16);
			this.productDetailsLabel.TabIndex = 13;
			this.productDetailsLabel.Text = "Product details:";
			this.productDetailsLabel.UseCompatibleTextRendering = true;
			this.warningLabel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.warningLabel.BackColor = Color.Transparent;
			this.warningLabel.Font = new Font("Segoe UI", 8.5f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.warningLabel.ForeColor = Color.FromArgb(48, 48, 48);
			this.warningLabel.Location = new Point(10, 465);
			this.warningLabel.Name = "warningLabel";
			this.warningLabel.Size = new Size(644, 44);
			this.warningLabel.TabIndex = 14;
			this.warningLabel.Text = "Text\r\nText\r\nText";
			this.warningLabel.UseCompatibleTextRendering = true;
			this.prodInfoLabel2.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			this.prodInfoLabel2.BackColor = Color.Transparent;
			this.prodInfoLabel2.Location = new Point(413, 86);
			this.prodInfoLabel2.Name = "prodInfoLabel2";
			this.prodInfoLabel2.Size = new Size(336, 66);
			this.prodInfoLabel2.TabIndex = 15;
			this.prodInfoLabel2.UseCompatibleTextRendering = true;
			this.detailPanel.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.detailPanel.BackColor = Color.Transparent;
			this.detailPanel.BorderColor = Color.FromArgb(76, 105, 162);
			this.detailPanel.BorderStyle2 = true;
			this.detailPanel.Controls.Add(this.detailTextPanel);
			this.detailPanel.Controls.Add(this.detailIcon);
			this.detailPanel.Font = new Font("Segoe UI", 9f);
			this.detailPanel.Location = new Point(11, 330);
			this.detailPanel.Name = "detailPanel";
			this.detailPanel.Size = new Size(644, 129);
			this.detailPanel.TabIndex = 7;
			this.detailTextPanel.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.detailTextPanel.BackColor = SystemColors.Window;
			this.detailTextPanel.Controls.Add(this.detailText);
			this.detailTextPanel.Location = new Point(52, 1);
			this.detailTextPanel.Margin = new Padding(0);
			this.detailTextPanel.Name = "detailTextPanel";
			this.detailTextPanel.Padding = new Padding(3, 2, 1, 2);
			this.detailTextPanel.Size = new Size(591, 127);
			this.detailTextPanel.TabIndex = 15;
			this.detailText.BackColor = SystemColors.Window;
			this.detailText.BorderStyle = BorderStyle.None;
			this.detailText.Dock = DockStyle.Fill;
			this.detailText.Location = new Point(3, 2);
			this.detailText.Margin = new Padding(0);
			this.detailText.Name = "detailText";
			this.detailText.ReadOnly = true;
			this.detailText.Size = new Size(587, 123);
			this.detailText.TabIndex = 15;
			this.detailText.Text = "";
			this.detailIcon.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left);
			this.detailIcon.FlatStyle = FlatStyle.Flat;
			this.detailIcon.ImageAlign = ContentAlignment.TopCenter;
			this.detailIcon.Location = new Point(2, 2);
			this.detailIcon.Name = "detailIcon";
			this.detailIcon.Size = new Size(49, 125);
			this.detailIcon.TabIndex = 14;
			this.detailIcon.UseCompatibleTextRendering = true;
			base.AutoScaleDimensions = new SizeF(7f, 15f);
			base.AutoScaleMode = AutoScaleMode.Font;
			this.BackgroundImage = Resources.BackgSmall;
			base.ClientSize = new Size(774, 520);
			base.Controls.Add(this.prodInfoLabel2);
			base.Controls.Add(this.warningLabel);
			base.Controls.Add(this.productDetailsLabel);
			base.Controls.Add(this.installedProductsLabel);
			base.Controls.Add(this.detailPanel);
			base.Controls.Add(this.productList);
			base.Controls.Add(this.prodInfoLabel1);
			base.Controls.Add(this.headerPanel);
			base.Controls.Add(this.okButton);
			base.Controls.Add(this.systemButton);
			base.Controls.Add(this.copyButton);
			base.DoubleBuffered = true;
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.HelpButton = true;
			base.KeyPreview = true;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "AboutBox";
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterScreen;
			this.headerPanel.ResumeLayout(false);
			this.headerPanel.PerformLayout();
			this.detailPanel.ResumeLayout(false);
			this.detailTextPanel.ResumeLayout(false);
			base.ResumeLayout(false);
		}

		/// <summary>
		/// Frees the native icon handles returned by LoadResourceIcon, once they have been copied
		/// into bitmaps.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern bool DestroyIcon(IntPtr hIcon);

		private IContainer components;

		private Button okButton;

		private Button copyButton;

		private Button systemButton;

		private Panel headerPanel;

		private Label registerLabel;

		private TextBox registerText;

		private Label prodInfoLabel1;

		private ListBox productList;

		private FormsPanelAs detailPanel;

		private Label installedProductsLabel;

		private Label productDetailsLabel;

		private Label detailIcon;

		private Label warningLabel;

		private RichTextBox detailText;

		private Panel detailTextPanel;

		private Label prodInfoLabel2;

		private Label titleTextLabel;

		private Label titleLabel;
	}
}
