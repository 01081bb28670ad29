using System;
using System.Windows.Forms;

namespace DorvaRen.Client.LabelComparator.UI
{
    /// <summary>
    /// Interface for updating UI in async method. Used only for Load methods
    /// </summary>
    internal interface IUpdateUIAsync
    {
        /// <summary>
        /// BeginOperation in the UI which called async operation
        /// </summary>
        void BeginLoadingOperation();

        /// <summary>
        /// EndOperation in the UI which called async operation
        /// </summary>
        void EndLoadingOperation();

        /// <summary>
        /// Handles the exception of async operation
        /// </summary>
        /// <param name="ex">exception</param>
        void ErrorOccuredWhenLoading(Exception ex);


    }
}
