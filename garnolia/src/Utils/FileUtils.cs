/*
 * Small file helpers: checking a file name, detecting whether a file is in use, and choosing a
 * free PDF name in the Documents folder. It also opens a file with its associated program and
 * deletes files. The open and delete helpers report their outcome through an out string, "OK" or a
 * German error text, instead of throwing.
 */
using garnolia.Interfaces;
using System;
using System.Diagnostics;
using System.IO;

namespace garnolia.Utils;

public static class FileUtils
{
    /// <summary>
    /// Only the last part of the path is checked; invalid characters in the directory part are not
    /// detected.
    /// </summary>
    public static bool ContainsInvalidFileName(string filePath)
    {
        string fileName = Path.GetFileName(filePath);
        char[] invalidChars = Path.GetInvalidFileNameChars();
        return fileName.IndexOfAny(invalidChars) >= 0; // -1 means none was found
    }

    /// <summary>
    /// A file counts as used when it exists but cannot be opened for writing, whether it is locked,
    /// read-only or denied. A missing file gives false. OpenWrite does not truncate, so the check
    /// leaves the contents unchanged.
    /// </summary>
    public static bool FileUsed(string filename)
    {
        bool result;
        if (File.Exists(filename))
        {
            try
            {
                using (File.OpenWrite(filename))
                { }
                result = false;
            }
            catch
            {
                result = true;
            }
        }
        else
        {
            return false;
        }
        return result;
    }

    /// <summary>
    /// Tries "&lt;Documents&gt;\name.pdf", then "name-1.pdf", "name-2.pdf" and so on while the
    /// candidate is in use; the extension of file.FileName is replaced by pdf.
    /// </summary>
    public static string CreateTempFileName(IDeviceFile file)
    {
        if (file == null) return "";

        string result = "";
        int count = 0;
        do
        {
            string documentsFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            string suffix = (count > 0 ? $"-{count}" : "");
            result = Path.GetFileNameWithoutExtension(file.FileName) + $"{suffix}";
            result = Path.ChangeExtension(result, "pdf");
            result = Path.Combine(documentsFolder, result);
            count++;
        } while (FileUsed(result) || count == 100);
        return result;
    }

    /// <summary>
    /// UseShellExecute lets Windows open the file with its associated program; a null filename
    /// gives false.
    /// </summary>
    public static bool TryOpenFile(string filename, out string result)
    {
        using (Process p = new())
        {
            try
            {
                if (filename != null)
                {
                    p.StartInfo = new(filename);
                    p.StartInfo.UseShellExecute = true;
                    p.Start();
                    result = "OK";
                    return true;
                }
            }
            catch (Exception ex)
            {
                result = ex.Message + ", Proc.Start(" + filename + ")";
            }
        }
        result = "Die Datei '" + filename + "' konnte nicht geöffnet werden.";
        return false;
    }

    /// <summary>
    /// File.Delete does not throw for a missing file, so that case returns true; an IOException,
    /// for example from a file held open, adds a German hint.
    /// </summary>
    public static bool TryDeleteFile(string filename, out string result)
    {
        try
        {
            File.Delete(filename);
            result = "OK";
            return true;
        }
        catch (IOException ex)
        {
            result = ex.Message + "\nDie Ausgabedatei wird möglicherweise von einer anderen Anwendung verwendet.\nDatei: '" + filename + "'";
        }
        catch (Exception ex)
        {
            result = ex.Message + "\nTryDeleteFile(" + filename + ")";
        }
        return false;
    }
}
