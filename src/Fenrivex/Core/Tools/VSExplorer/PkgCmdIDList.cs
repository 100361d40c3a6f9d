/*
 * Defines the numeric command ID 0x100 for the VSExplorer command.
 */
namespace Fenrivex.Core.Tools.VSExplorer {
  static class PkgCmdIDList {
		public const uint cmdidVSExplorer           = 0x100;
    };
}
