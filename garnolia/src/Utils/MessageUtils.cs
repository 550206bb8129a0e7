/*
 * Wraps the Windows Forms message boxes and a shared save dialog. It builds error texts that name
 * a method together with its parameter names or values. Each box returns true only when the user
 * presses Yes.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace garnolia.Utils;

public static class MessageUtils
{
    /// <summary>
    /// One dialog is shared by all calls, so filter and folder carry over between them; as a
    /// WinForms control it belongs on the UI thread.
    /// </summary>
    private static readonly SaveFileDialog dlgSave = new();

    /// <summary>
    /// Returns null when the user cancels.
    /// </summary>
    public static string SaveFileAs(string filter, string defaultFileName)
    {
        dlgSave.Filter = filter;
        dlgSave.FileName = defaultFileName;
        if (dlgSave.ShowDialog() == DialogResult.OK)
            return dlgSave.FileName;
        return null;
    }

    /// <summary>
    /// msg goes through string.Format with param as {0}, so a literal brace in msg throws
    /// FormatException; with OK only, the result is always false.
    /// </summary>
    public static bool Info(string msg, object param = null, bool showYesNo = false)
    {
        return MessageBox.Show(string.Format(msg, param), @"Information",
                               showYesNo ? MessageBoxButtons.YesNo : MessageBoxButtons.OK,
                               MessageBoxIcon.Information) == DialogResult.Yes;
    }

    public static bool Warning(string msg, bool showYesNo = false)
    {
        return MessageBox.Show(msg, @"Warning",
                               showYesNo ? MessageBoxButtons.YesNo : MessageBoxButtons.OK,
                               MessageBoxIcon.Warning) == DialogResult.Yes;
    }

    /// <summary>
    /// MessageBoxIcon.Hand is the red error icon.
    /// </summary>
    public static bool Error(string msg, bool showYesNo = false)
    {
        return MessageBox.Show(msg, @"Error",
                               showYesNo ? MessageBoxButtons.YesNo : MessageBoxButtons.OK,
                               MessageBoxIcon.Hand) == DialogResult.Yes;
    }

    /// <summary>
    /// showCancel chooses the Yes/No buttons, not a Cancel button.
    /// </summary>
    public static bool Error(Exception ex, bool showCancel = false)
    {
        return Error(ExceptionUtils.UnpackExceptions(ex), showCancel);
    }

    /// <summary>
    /// Lists parameter names, not values: for a constructor this gives, for example,
    /// "XmlSerialSettings..ctor(node)\n" followed by msg.
    /// </summary>
    public static string BuildMessage(MethodBase methodbase, string msg)
    {
        List<string> param_list = [];
        foreach (ParameterInfo p in methodbase.GetParameters())
        {
            if (p.Name != null) param_list.Add(p.Name);
        }
        string param_string = string.Join(", ", param_list);
        return $"{methodbase.DeclaringType?.Name}.{methodbase.Name}({param_string})\n{msg}";
    }

    /// <summary>
    /// Lists the values of paramValues's public properties; new { a = 1, b = "x" } gives "(1, x)". Null
    /// values are skipped, and a null methodbase gives "".
    /// </summary>
    public static string BuildMessage(MethodBase methodbase, object paramValues, Exception ex)
    {
        if (methodbase == null) return "";
        List<string> param_list = [];
        foreach (PropertyInfo p in paramValues.GetType().GetProperties())
        {
            object value = p.GetValue(paramValues);
            if (value != null)
                param_list.Add(value.ToString() ?? "");
        }
        string param_string = string.Join(", ", param_list);
        return $"{methodbase.DeclaringType?.Name}.{methodbase.Name}({param_string})\n{ex.Message}";
    }

    /// <summary>
    /// CallerMemberName fills in the caller's member name, so a call from Update gives "Fehler in
    /// 'Update'".
    /// </summary>
    public static string BuildMessage([CallerMemberName] string name = "")
    {
        return "Fehler in '" + name + "'";
    }
}
