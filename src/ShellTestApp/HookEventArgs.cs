using System;

namespace ShellTestApp {
    /// <summary> 鼠标事件数据 </summary>
    public class HookEventArgs : EventArgs {
        /// <summary> 钩子代号 </summary>
        public int HookCode;

        /// <summary> Event-specific parameter </summary>
        public IntPtr wParam;

        /// <summary> Event-specific parameter </summary>
        public IntPtr lParam;

        /// <summary>
        /// 初始化 Fenrivex.Core.Resolver.HookEventArgs 类的新实例
        /// </summary>
        public HookEventArgs() {
        }
    }
}
