/*
 * Shared enums and a delegate for the visual net; most enums keep DEFAULT at 0, the value an unset
 * field of the type has.
 */
using System;
using System.Runtime.InteropServices;

namespace CYNOVIO.ComponentDefs
{
    [ComVisible(true)]
    public delegate void StatusMessageHandlerType(string sMessage);

    [ComVisible(true)]
    public enum ItemShapeType
    {
        DEFAULT = 0,
        RECT = 1,
        CIRCLE = 2
    }

    [ComVisible(true)]
    public enum TextPositionType
    {
        DEFAULT = 0,
        TOP = 1,
        CENTER = 2,
        BOTTOM = 3
    }

    [ComVisible(true)]
    public enum ConnectionStyleType
    {
        DEFAULT = 0,
        DIRECT = 1,
        RECT = 2,
        BEZIER = 3
    }

    [ComVisible(true)]
    public enum ConnectionWidthType
    {
        DEFAULT = 0,
        BOLD = 1,
        MEDIUM = 2,
        THIN = 3
    }

    [ComVisible(true)]
    public enum ZOrder
    {
        UNCHANGED = 0,
        TO_FRONT = 1,
        TO_BACK = 2
    }

    /// <summary>
    /// The file types are single bits, so several can be combined with bitwise OR.
    /// </summary>
    [Flags]
    [ComVisible(true)]
    public enum ImageFileType
    {
        UNKNOWN = 0,
        JPG = 1,
        PNG = 2,
        TIF = 4,
        GIF = 8,
        BMP = 16,
        /// <summary>
        /// 255 sets the low eight bits, which covers all five defined types.
        /// </summary>
        ALL = 255,
        /// <summary>
        /// 247 is 255 with the GIF bit (8) cleared: 11110111 in binary.
        /// </summary>
        ALLBUTGIF = 247
    }
}
