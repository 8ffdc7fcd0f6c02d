// Stand-in for the MsdnMag preview handler framework's attribute: the name, file extensions and
// AppID under which a handler class is registered.
using System;

namespace MsdnMag
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PreviewHandlerAttribute : Attribute
    {
        /// <summary>
        /// Extensions are separated by ';', e.g. ".eps;.ps".
        /// </summary>
        public PreviewHandlerAttribute(string name, string extensions, string appId)
        {
            Name = name;
            Extensions = extensions;
            AppId = appId;
        }

        public string Name { get; private set; }
        public string Extensions { get; private set; }
        public string AppId { get; private set; }
    }
}
