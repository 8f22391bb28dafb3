using System;

namespace 启动入口
{
    /// <summary>
    /// Marks a setting with its title (标题), short name (缩写) and description (描述).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ConfigAttribute : Attribute
    {
        public string 标题;
        public string 缩写;
        public string 描述;
    }
}
