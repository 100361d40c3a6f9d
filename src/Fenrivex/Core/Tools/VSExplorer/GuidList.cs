/*
 * Holds the GUID strings for the VSExplorer package, command set and tool window, plus parsed Guid
 * values for the command set and tool window.
 */
using System;

namespace Fenrivex.Core.Tools.VSExplorer {
	static class GuidList {
		public const string guidVSExplorerPkgString = "37f88e65-05eb-4505-8d7f-01123e88e18a";
		public const string guidVSExplorerCmdSetString = "f3051f60-5a09-4f1a-8c2f-b0bafb8bf748";
		public const string guidVSExplorerToolWindowString = "857D57B3-0ABD-49D8-90C2-370599CA3E10";

		public static readonly Guid guidVSExplorerCmdSet = new Guid(guidVSExplorerCmdSetString);
		public static readonly Guid guidVSExplorerToolWindow = new Guid(guidVSExplorerToolWindowString);
	};
}
