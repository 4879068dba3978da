// Stand-in for the DevExpress WinForms controls (DevExpress.XtraEditors), which no package
// registry serves: plain System.Windows.Forms controls with only the members this program uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form
    {
        public XtraForm()
        {
            IconOptions = new FormIconOptions(this);
        }

        public FormIconOptions IconOptions { get; private set; }
    }

    public class FormIconOptions
    {
        readonly Form owner;
        Image image;

        public FormIconOptions(Form owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// The image shown as the window's icon.
        /// </summary>
        public Image Image
        {
            get { return image; }
            set
            {
                image = value;
                owner.Icon = value == null ? null : Icon.FromHandle(new Bitmap(value).GetHicon());
            }
        }
    }

    public class SimpleButton : Button
    {
    }

    public class LabelControl : Label
    {
    }

    public class TextEdit : TextBox
    {
        public TextEdit()
        {
            Properties = new TextEditProperties(this);
        }

        public TextEditProperties Properties { get; private set; }
    }

    public class TextEditProperties : ISupportInitialize
    {
        readonly TextEdit owner;

        public TextEditProperties(TextEdit owner)
        {
            this.owner = owner;
        }

        public bool ReadOnly
        {
            get { return owner.ReadOnly; }
            set { owner.ReadOnly = value; }
        }

        /// <summary>
        /// BeginInit and EndInit do nothing in this stub, whereas in DevExpress they hold back
        /// property change updates until EndInit.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>
    /// One radio button per item, laid out in Properties.Columns columns; no item is selected at first.
    /// </summary>
    public class RadioGroup : Panel
    {
        int selectedIndex = -1;

        public RadioGroup()
        {
            Properties = new RadioGroupProperties(this);
        }

        public RadioGroupProperties Properties { get; private set; }

        public event EventHandler SelectedIndexChanged;

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (value == selectedIndex)
                    return;
                selectedIndex = value;
                for (int i = 0; i < Controls.Count; i++)
                    ((RadioButton)Controls[i]).Checked = i == value;
                SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        internal void AddItem(RadioGroupItem item)
        {
            int index = Controls.Count;
            RadioButton button = new RadioButton { Text = item.Description };
            button.CheckedChanged += (s, e) => { if (button.Checked) SelectedIndex = index; };
            Controls.Add(button);
            PerformLayout();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            int columns = Math.Max(1, Properties.Columns);
            int rows = Math.Max(1, (Controls.Count + columns - 1) / columns);
            Size cell = new Size(ClientSize.Width / columns, ClientSize.Height / rows);
            for (int i = 0; i < Controls.Count; i++)
                Controls[i].Bounds = new Rectangle(new Point(i % columns * cell.Width, i / columns * cell.Height), cell);
        }
    }

    public class RadioGroupProperties : ISupportInitialize
    {
        public RadioGroupProperties(RadioGroup owner)
        {
            Items = new RadioGroupItemCollection(owner);
        }

        public int Columns { get; set; }

        public RadioGroupItemCollection Items { get; private set; }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RadioGroupItemCollection
    {
        readonly RadioGroup owner;

        public RadioGroupItemCollection(RadioGroup owner)
        {
            this.owner = owner;
        }

        public void AddRange(RadioGroupItem[] items)
        {
            foreach (RadioGroupItem item in items)
                owner.AddItem(item);
        }
    }

    public static class XtraMessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons)
        {
            return MessageBox.Show(text, caption, buttons);
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public class RadioGroupItem
    {
        /// <summary>
        /// The value argument is dropped in this stub, unlike DevExpress, whose item keeps it as
        /// its Value.
        /// </summary>
        public RadioGroupItem(object value, string description)
        {
            Description = description;
        }

        public string Description { get; private set; }
    }
}
