/*
 * Disposable contract that supplies editor controls, optionally for a model code, builds a code
 * string and raises ValueChanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace NorroRio.ProjectARC
{
    public interface IWizard : IDisposable
    {
        IEnumerable<Control> GetEditors();

        IEnumerable<Control> GetEditors(string modelCode);

        string CreateCode();

        event EventHandler ValueChanged;
    }
}
