/*
 * Shows the Windows open-file dialog through a P/Invoke call into comdlg32 and returns the chosen
 * full path, or null when the user cancels or the call fails. Show fills an OpenFileName record
 * whose field order mirrors the native OPENFILENAME structure. It passes the record in and out,
 * then reads the path back from the same record.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

public class OpenFileDialog
{
    /// <summary>
    /// WIN32 proc
    /// </summary>
    /// <param name="ofn">The ofn.</param>
    /// <returns></returns>
    [DllImport("Comdlg32.dll", EntryPoint = "GetOpenFileName", CharSet = CharSet.Auto)]
    static extern bool GetOpenFileName([In, Out] OpenFileName ofn);

    /// <summary>
    /// Shows the specified title.
    /// </summary>
    /// <param name="title">The title.</param>
    /// <returns></returns>
    public static string Show(string title = "Open File")
    {
        OpenFileName ofn = new OpenFileName();
        // The native call reads structSize to check which structure layout it was handed.
        ofn.structSize = Marshal.SizeOf(ofn);
        ofn.filter = "All files (*.*)\0*.*\0";
        // The path is written into this 256-character buffer, and maxFile tells the API its
        // capacity, so a longer path makes the call fail and Show return null.
        ofn.file = new string(new char[256]);
        ofn.maxFile = ofn.file.Length;
        ofn.fileTitle = new string(new char[64]);
        ofn.maxFileTitle = ofn.fileTitle.Length;
        ofn.initialDir = Application.dataPath;  //default path
        ofn.title = title;
        ofn.flags = 0x00080000 | 0x00001000 | 0x00000800 | 0x00000008; //OFN_EXPLORER|OFN_FILEMUSTEXIST|OFN_PATHMUSTEXIST|OFN_NOCHANGEDIR
        if (GetOpenFileName(ofn))
        {
            return ofn.file;
        }
        return null;
    }

    /// <summary>
    /// Sequential layout keeps the fields in declared order, so inserting or reordering one breaks
    /// the match with the native structure.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    private class OpenFileName
    {
        public int structSize = 0;
        public IntPtr hwnd = IntPtr.Zero;
        public IntPtr hinst = IntPtr.Zero; // This is an instance handle to a module that contains a dialog box template
        public string filter = null;
        public string custFilter = null;
        public int custFilterMax = 0;
        public int filterIndex = 0;
        public string file = null;
        public int maxFile = 0;
        public string fileTitle = null;     //file
        public int maxFileTitle = 0;        //file
        public string initialDir = null;
        public string title = null;
        public int flags = 0;
        public short fileOffset = 0;
        public short fileExtMax = 0;
        public string defExt = null;
        public int custData = 0;
        public IntPtr pHook = IntPtr.Zero;
        public string template = null;
    }
}
