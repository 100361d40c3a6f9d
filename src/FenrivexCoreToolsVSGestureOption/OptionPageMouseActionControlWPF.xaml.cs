/*
 * WPF user control code-behind whose only logic is building its XAML-defined layout when
 * constructed.
 */
using System.Windows.Controls;

namespace Fenrivex.Core.Tools.VSGesture.OptionPages
{
  /// <summary>
  /// OptionPageMouseActionControlWPF.xaml 的交互逻辑
  /// </summary>
  public partial class OptionPageMouseActionControlWPF : UserControl
  {
    public OptionPageMouseActionControlWPF()
    {
      // Loads the XAML markup; without this call none of the control's elements exist.
      InitializeComponent();
    }
  }
}
