/*
 * Provides a COM-visible preview handler for .eps and .ps files. Its factory method returns a
 * nested control, and that control's Load fills itself with a PSPaneScroll pane and hands the pane
 * the file.
 */
using System;
using System.IO;
using System.Configuration.Install;
using System.Runtime.InteropServices;
using MsdnMag;

namespace PostscriptPreviewHandler
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("853f35e3-bd13-417b-b859-1df25be6c834")]
    [ProgId("MsdnMag.PSPreviewHandler")]
    [PreviewHandler("Postscript/Encapsulated Postscript Preview Handler", ".eps;.ps",
        "{6593B5B8-1E2E-4482-8B67-3528000B57AD}")]
    [ComVisible(true)]
    public sealed class PSPreviewHandler : FileBasedPreviewHandler
    {
        protected override PreviewHandlerControl CreatePreviewHandlerControl()
        {
            return new PSPreviewHandlerControl();
        }

        private sealed class PSPreviewHandlerControl : FileBasedPreviewHandlerControl
        {
            /// <summary>
            /// Each call creates and adds a new pane, and no earlier pane is removed.
            /// </summary>
            public override void Load(FileInfo file)
            {
                UIControls.PSPaneScroll pps = new UIControls.PSPaneScroll();
                pps.Dock = System.Windows.Forms.DockStyle.Fill;
                pps.BorderStyle = System.Windows.Forms.BorderStyle.None;
                this.Controls.Add(pps);
                // The file is assigned last, after the pane is docked and added to this control.
                pps.PSFile = file;
            }
        }
    }
}
