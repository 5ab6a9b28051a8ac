/*
 * Handles Revit transaction failures by recording their text and clearing them so processing can
 * continue. Warnings are deleted. Anything more severe is resolved with the default resolutions
 * and sets the error flag. Callers read GetErrors and GetErrorMsg afterwards, and the message
 * accumulates across every call.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.Revit.UI;

namespace PelvoTor
{
  internal class LcFailureProcessor : IFailuresProcessor
  {
    public LcFailureProcessor()
    {
      this.m_message = "";
      this.m_goterror = false;
    }

    public string GetErrorMsg()
    {
      return this.m_message;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool GetErrors()
    {
      return this.m_goterror;
    }

    /// <summary>
    /// Dismiss does nothing, because no state here depends on the document.
    /// </summary>
    public virtual void Dismiss(Document document)
    {
    }

    public virtual FailureProcessingResult ProcessFailures(FailuresAccessor failuresAccessor)
    {
      // GetSeverity reports the highest severity among the current failures, so a batch with even
      // one error takes the else branch.
      if (failuresAccessor.GetSeverity() == FailureSeverity.Warning)
      {
        this.SaveMessages(failuresAccessor);
        failuresAccessor.DeleteAllWarnings();
        GC.KeepAlive(this);
      }
      else
      {
        this.SaveMessages(failuresAccessor);
        IList<FailureMessageAccessor> list = failuresAccessor.GetFailureMessages();
        // ResolveFailures applies the default resolution of each listed failure.
        failuresAccessor.ResolveFailures(list);
        this.m_goterror = true;
      }
      // Continue is returned on both paths, so the transaction proceeds either way.
      return FailureProcessingResult.Continue;
    }

    private void SaveMessages(FailuresAccessor failuresAccessor)
    {
    checked
      {
        using (IEnumerator<FailureMessageAccessor> enumerator = failuresAccessor.GetFailureMessages().GetEnumerator())
        {
          while (enumerator.MoveNext())
          {
            string text2;
            string descriptionText = enumerator.Current.GetDescriptionText();
            // Each description is appended as a tab, the text, then CRLF; for example, messages
            // "A" then "B" leave "\tA\r\n\tB\r\n".
            string text = this.m_message + "\t";
            this.m_message = text;
            text2 = text + descriptionText;
            this.m_message = text2;
            string text3 = text2 + "\r\n";
            this.m_message = text3;
          }
        }
        GC.KeepAlive(this);
      }
    }

    private string m_message;

    private bool m_goterror;
  }
}
