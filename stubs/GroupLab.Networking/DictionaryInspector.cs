// Stand-in for GroupLab.Networking's DictionaryInspector: a control; the connector only places it (Location, Name,
// Size, TabIndex), so it is a plain UserControl.
using System.Windows.Forms;

namespace GroupLab.Networking
{
	public class DictionaryInspector : UserControl
	{
	}
}
