using System;

namespace ShellTestApp {
    /// <summary> 上下文菜单异常类 </summary>
    public class ShellContextMenuException : Exception {
        /// <summary> 初始化 Fenrivex.Core.Resolver.ShellContextMenuException 类的新实例 </summary>
        public ShellContextMenuException() { }

        /// <summary> 初始化 Fenrivex.Core.Resolver.ShellContextMenuException 类的新实例 </summary>
        /// <param name="message">异常信息</param>
        public ShellContextMenuException(string message) : base(message) { }
    }
}
