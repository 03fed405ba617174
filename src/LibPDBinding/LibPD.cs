/*
 * Declares delegate shapes for libpd's print, bang, float, symbol, list and message output. The
 * public delegates are the managed forms with readable arguments; the internal hooks match the
 * native C callbacks that the library calls directly.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using AOT;

namespace LibPDBinding {
    /// <summary>
    /// Each form except print takes the recv string first; list and message carry their arguments
    /// as object[].
    /// </summary>
    public delegate void LibPDPrint(string text);
    public delegate void LibPDBang(string recv);
    public delegate void LibPDFloat(string recv, float x);
    public delegate void LibPDSymbol(string recv, string sym);
    public delegate void LibPDList(string recv, object[] args);
    public delegate void LibPDMessage(string recv, string msg, object[] args);

    /// <summary>
    /// Cdecl matches the C library's calling convention, and strings arrive as ANSI C strings; the
    /// list and message hooks get an argument count and a raw argv pointer where the public
    /// LibPDList and LibPDMessage take object[].
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    internal delegate void LibPDPrintHook([In, MarshalAs(UnmanagedType.LPStr)] string text);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    internal delegate void LibPDBangHook([In, MarshalAs(UnmanagedType.LPStr)] string recv);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    internal delegate void LibPDFloatHook([In, MarshalAs(UnmanagedType.LPStr)] string recv, float x);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    internal delegate void LibPDSymbolHook([In, MarshalAs(UnmanagedType.LPStr)] string recv, [In, MarshalAs(UnmanagedType.LPStr)] string sym);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    internal delegate void LibPDListHook([In, MarshalAs(UnmanagedType.LPStr)] string recv, int argc, IntPtr argv);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    internal delegate void LibPDMessageHook([In, MarshalAs(UnmanagedType.LPStr)] string recv, [In, MarshalAs(UnmanagedType.LPStr)] string msg, int argc, IntPtr argv);
}//LibPDBinding
