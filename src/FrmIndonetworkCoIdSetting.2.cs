using Obsalin.Shared;
using Sunny.UI;
using System.Windows.Forms;

namespace Obsalin
{
    public partial class FrmIndonetworkCoIdSetting : UIEditForm
    {
    }
}
