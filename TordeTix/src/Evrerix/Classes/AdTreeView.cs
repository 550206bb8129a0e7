/*
 * Subclasses the Windows Forms TreeView, adding no state or behaviour.
 */
using System.Windows.Forms;

namespace Evrerix.Classes
{
  public class AdTreeView : TreeView
  {
    /// <summary>
    /// Empty body; the base TreeView constructor still runs.
    /// </summary>
    public AdTreeView()
    {
    }
  }
}
