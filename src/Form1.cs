/*
 * A blank form whose constructor only runs the designer setup.
 */
using System.Windows.Forms;

namespace AttachmentSave
{
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
        }
    }
}
