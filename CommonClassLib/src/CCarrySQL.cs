using DBFactory;
using System.Windows.Forms;
using System.Data.Common;

namespace CommonClassLib
{
}
