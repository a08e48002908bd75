// Stand-in for DevComponents DotNetBar: the enumerations the project's forms and controls name.
namespace DevComponents.DotNetBar
{
    public enum eDotNetBarStyle { OfficeXP, Office2003, VS2005, Office2007, Office2010, Windows7, Metro, Visio2007, VS2005Tab, OfficeMobile2014, Office2016, StyleManagerControlled }
    public enum eCornerType { Inherit, Square, Rounded, Diagonal, Rectangular }
    public enum eButtonColor { Flat, BlueOrb, Blue, BlueWithBackground, Magenta, MagentaWithBackground, Office2007WithBackground, Orange, OrangeWithBackground, OfficeMobile2014 }
    public enum eCheckBoxStyle { CheckBox, RadioButton, SwitchOnOff, CheckBoxStyleSingle, SwitchButton, CheckBoxOnTextLeft }
    public enum eRenderMode { Global, System, Office2007, Custom }
    public enum eTabStripAlignment { Top, Bottom, Left, Right }
    public enum eStyleBorderType { None, Solid, Dash, Dot, DashDot, DashDotDot, Double, Etched, Raised, Lowered }
    public enum eBorderType { None, SingleLine, DoubleLine, Bump, Etched, Raised, Sunken, RaisedInner }
    public enum eColorSchemePart { None, BarBackground, PanelBackground, PanelBackground2, PanelBorder, PanelText, ItemText, ItemBackground }
    public enum eCircularProgressType { Line, Dot, Pie, Spoke, Donut }
    public enum ePopupType { Menu, ToolBar, Container }
    public enum eTooltipColor { Default, Blue, Yellow, Green, Red, Magenta, BlackMist, Silver, Lemon, Apple, Office2003, System, Gray }
    public enum eGrabHandleStyle { None, Caption, ResizeHandle, Office2003, Office2003SingleLine, StripeFlat, Stripe }
    public enum eLayoutType { Toolbar, TaskList, DockContainer }
    public enum eSuperTabStyle { Office2007, Office2010BackstageBlue, OneNote2007, OfficeMobile2014, VisualStudio2008Dock, WinMediaPlayer12 }
    public enum eAlertAnimation { None, BottomToTop, TopToBottom, LeftToRight, RightToLeft }
    public enum eBallonStyle { Balloon, Alert, Office2007Alert }
    public enum eImagePosition { Left, Right, Top, Bottom }
    public enum eBarState { Docked, Floating, Popup, AutoHide }
    public enum eTextFormat { Default = 0, HorizontalCenter = 1, Right = 2, VerticalCenter = 4, Bottom = 8, WordBreak = 16, SingleLine = 32, EndEllipsis = 32768 }
    public enum eShortcut { None = 0 }
    public enum eSliderLabelPosition { Left, Right, Top, Bottom }
    public enum eDockSide { None, Left, Right, Top, Bottom, Document }
}

namespace DevComponents.DotNetBar.Controls
{
    public enum eLineEndType { None, Arrow, Circle, Rectangle, Diamond }
}
