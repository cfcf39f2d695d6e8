/*
 * Backs a property grid that edits one design element (a PrnLabel) of a print profile and saves
 * each change through the inherited Savedetails. Assigning ObjCurrent copies the element's layout,
 * text, colour and font into the properties; after that, many setters write a changed value onto
 * the element and save it at once. The font properties all go through GetFontStyle, which rebuilds
 * the element's Font and colour and saves; the Fntload flag switches it off while an element is
 * loading. The printmode setter pushes the mode and draft-font table into StringListConverter's
 * static fields and shows or hides grid rows by rewriting their Browsable attributes, and Cnttype
 * does the same for Inputtext's ReadOnly flag. Intprofile and printmode are read on each save and
 * while the font name loads, so they need their values before ObjCurrent is assigned.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Design;
using System.Reflection;
using GarreDor.Common;
using System.Drawing.Text;
namespace PrjPrinter
{
    internal class Cls_Property : PrintProfile
    {
        /// <summary>
        /// Position in millimetres, converted from the element's pixel Left and Top by GetMMValue.
        /// The grid shows both as read-only, and neither setter touches the element or saves.
        /// </summary>
        double _IntXpos;
        double _IntYpos;
        int _Intwidth;
        int _IntHeight;
        int _IntFrontSpace;
        int _Intmanualsapace;
        int _Intprofile;
        string _StrPrintName;
        int _IntchrLenght;
        string _SkipPrint;
        bool _Grouptotal;
        bool _worddrop;
        DrinkDoses _cnttextalign;
        PrjPrinter.Resources.PrnLabel _ObjCurrent;
        string _inputtext;
        Controltype _Cnttype;
        printmode _printmode;
        int _decimalvalue;
        /// <summary>
        /// While false, GetFontStyle returns at once, so assignments made while ObjCurrent loads
        /// neither rebuild the element's font nor trigger its save.
        /// </summary>
        private bool Fntload = true;
        /// <summary>
        /// Backing value for FntName; when it is null or empty, the getter substitutes
        /// StringListConverter.defaultFnt and stores it here.
        /// </summary>
        private string userFnt;
        string _FontSize;
        Color _FColor;

        bool _Bold;
        bool _UnderLine;
        bool _Italic;

        [Browsable(true),ReadOnly(true)]
        [Category("Layout"),Description("Field Xpos"),DisplayName("XPos")]
        public double IntXpos
        {
            get { return _IntXpos; }
            set 
            {
                if (_IntXpos != value)
                {
                    _IntXpos = value;
                }
            }
        }
        [Category("Layout"), Description("Field Ypos"), DisplayName("YPos")]
        [Browsable(true),ReadOnly(true)]
        public double IntYpos
        {
            get { return _IntYpos; }
            set 
            {
                if (_IntYpos != value)
                {
                    _IntYpos = value;
                }
            }
        }
        /// <summary>
        /// Read-only in the grid, so only code assigns it. A value that differs is copied to the
        /// element's Width and the element is saved.
        /// </summary>
        [Category("Layout"), Description("Width"), DisplayName("Width")]
        [Browsable(true),ReadOnly(true)]
        public int Intwidth
        {
            get { return _Intwidth; }
            set 
            {
                if (_Intwidth != value)
                {
                    _Intwidth = value;
                    if (ObjCurrent != null)
                    {
                        ObjCurrent.Width = Intwidth;
                        Savedetails(ObjCurrent, Intprofile, printmode);
                    }
                }
            }
        }
        /// <summary>
        /// Same pattern as Intwidth, applied to the element's Height.
        /// </summary>
        [Category("Layout"), Browsable(true), DisplayName("Height"),ReadOnly(true)]
        public int IntHeight
        {
            get { return _IntHeight; }
            set 
            {
                if (_IntHeight != value)
                {
                    _IntHeight = value;
                    if (ObjCurrent != null)
                    {
                        ObjCurrent.Height = IntHeight;
                        Savedetails(ObjCurrent, Intprofile, printmode);
                    }
                }
            }
        }
        /// <summary>
        /// The printmode setter decides whether this row appears in the grid: it is shown only in
        /// DotMatrix mode with Intmanualsapace equal to 1.
        /// </summary>
        [Category("Layout"),ReadOnly(false),Browsable(true),DisplayName("Front Space")]
        public int IntFrontSpace
        {
            get { return _IntFrontSpace; }
            set
            {
                if (_IntFrontSpace != value)
                {
                    _IntFrontSpace = value;
                    if (ObjCurrent != null)
                    {
                        ObjCurrent.FrontSpace = IntFrontSpace;                        
                        Savedetails(ObjCurrent, Intprofile, printmode);
                    }
                }
            }
        }
        /// <summary>
        /// Hidden setting, read only by the printmode setter. That setter evaluates it once, so it
        /// has to be set before printmode for the Front Space row to appear.
        /// </summary>
        [Browsable(false)]
        public int Intmanualsapace
        {
            get { return _Intmanualsapace; }
            set 
            {
                if (_Intmanualsapace != value)
                {
                    _Intmanualsapace = value;
                 
                }
            }
        }
        /// <summary>
        /// Profile id passed to every Savedetails call these setters make.
        /// </summary>
        [Browsable(false)]
        public int Intprofile
        {
            get { return _Intprofile; }
            set
            {
                if (_Intprofile != value)
                {
                    _Intprofile = value;
                }
            }
        }
        /// <summary>
        /// Mirrored into the static StringListConverter.PrinterName; that printer name is what the
        /// DotWindows font list is requested for.
        /// </summary>
        [Browsable(false)]
        public string StrPrintName
        {
            get { return _StrPrintName; }
            set 
            {
                if (_StrPrintName != value)
                {
                    _StrPrintName = value;
                    StringListConverter.PrinterName = value;                    
                }
            }
        }
        /// <summary>
        /// For text elements the width follows the character count at 10 units per character, so a
        /// Max Length of 12 gives a Width of 120. Boxes, summaries and lines keep their width and
        /// only store the length.
        /// </summary>
        [Category("Layout"),Browsable(true)]
        [DisplayName("Max Length"),ReadOnly(false)]        
        public int IntchrLenght
        {
            get { return _IntchrLenght; }
            set 
            {
                if (_IntchrLenght != value)
                {
                    _IntchrLenght = value;
                    if (ObjCurrent != null)
                    {
                        ObjCurrent.Length = IntchrLenght;
                        if (ObjCurrent.FieldType != "Box" && ObjCurrent.FieldType != "Summary" && ObjCurrent.FieldType != "Vertical Line" && ObjCurrent.FieldType != "Horizontal Line")
                        {
                            ObjCurrent.Width = ObjCurrent.Length * 10;
                        }
                        Savedetails(ObjCurrent, Intprofile, printmode);
                    }
                }
            }
        }
        /// <summary>
        /// Stored on the element as given and saved; the value is not checked here.
        /// </summary>
        [Category("Layout"),Browsable(true),DisplayName("Skip Print"),ReadOnly(false)]
        public string StrSkipPrint
        {
            get { return _SkipPrint; }
            set 
            {
                if (_SkipPrint != value)
                {
                    _SkipPrint = value;
                    if (ObjCurrent != null)
                    {
                        ObjCurrent.SkipPrint = _SkipPrint;
                        Savedetails(ObjCurrent, Intprofile, printmode);
                    }
                }
            }
        }
        /// <summary>
        /// A changed value is copied to the element's GroupTotal flag and saved; worddrop below
        /// follows the same pattern.
        /// </summary>
        [Category("Design"),Description("GroupTotal"),Browsable(true),ReadOnly(false), DisplayName("GroupTotal")]
        public bool GroupTotal
        {
            get { return _Grouptotal; }
            set 
            {
                if (_Grouptotal != value)
                {
                    _Grouptotal = value;
                    if (ObjCurrent != null)
                    {
                        ObjCurrent.GroupTotal = _Grouptotal;                        
                        Savedetails(ObjCurrent, Intprofile, printmode);
                    }
                }
            }
        }
        [Category("Design"), ReadOnly(false), DisplayName("WordDrop"),Description("Font"),Browsable(true)]
        public  bool worddrop
        {
            get { return _worddrop; }
            set
            {
                if (_worddrop != value)
                {
                    _worddrop = value;
                    if (ObjCurrent != null)
                    {
                        ObjCurrent.WordDrop = worddrop;                        
                        Savedetails(ObjCurrent, Intprofile, printmode);
                    }
                }
            }
        }
        /// <summary>
        /// This setter has no equality check, so every assignment saves, even of the current value.
        /// Right, Left and Center map to MiddleRight, MiddleLeft and MiddleCenter on the element;
        /// any other value is stored without touching the element.
        /// </summary>
        [Description("TextAlign"),DisplayName("TextAlign"),Browsable(true),ReadOnly(false)]
        public DrinkDoses cnttextalign
        {
            get { return _cnttextalign; }
            set 
            { 
                _cnttextalign = value;
                if (cnttextalign == DrinkDoses.Right)
                {
                   ObjCurrent.TextAlign = ContentAlignment.MiddleRight;
                    Savedetails(ObjCurrent, Intprofile, printmode);
                }
                else if (cnttextalign == DrinkDoses.Left)
                {
                    ObjCurrent.TextAlign = ContentAlignment.MiddleLeft;
                    Savedetails(ObjCurrent, Intprofile, printmode);
                }
                else if (cnttextalign == DrinkDoses.Center)
                {
                    ObjCurrent.TextAlign = ContentAlignment.MiddleCenter;
                    Savedetails(ObjCurrent, Intprofile, printmode);
                }
            }
        }
        /// <summary>
        /// Scales by 0.2646 mm per pixel: for example, 100 px gives 26.46 mm and 378 px about
        /// 100.02 mm.
        /// </summary>
        public double GetMMValue(double PixelValue)
        {
            double pixels = 0.2646;
            // 1 inch = 96 px
            // so 1 px = 0.0104167
            // 1 inch = 2.54 cm = 25.4 mm
            // so 1 px = 0.2646 mm
            return PixelValue * pixels;
        }
        /// <summary>
        /// Setting null only clears the reference; no property is reset.
        /// </summary>
        [Category("Design"),Browsable(false)]
        public PrjPrinter.Resources.PrnLabel ObjCurrent
        {
            get { return _ObjCurrent; }
            set 
            {
                _ObjCurrent = value;
                if (_ObjCurrent != null)
                {
                    // Fntload stays false from here through the font name. Bold, Italic,
                    // UnderLine, FontSize, FColor and FntName are therefore filled without
                    // GetFontStyle rebuilding the font from a mix of old and new values.
                    Fntload = false;
                    Bold = value.Font.Bold;
                    Italic = value.Font.Italic;
                    UnderLine = value.Font.Underline;                    
                    FontSize = value.Font.Size.ToString();
                    IntXpos = GetMMValue(value.Left);
                    IntYpos = GetMMValue(value.Top);
                    // Because ObjCurrent is already set, each value that differs from the previous
                    // element fires its setter, which writes it back and saves again. The max length
                    // is copied to its field directly so the element's width is kept.
                    Intwidth = value.Width;
                    IntHeight = value.Height;
                    _IntchrLenght = value.Length;
                    decimalvalue = value.NumFormat;
                    Inputtext = value.Text;
                    StrSkipPrint = value.SkipPrint;
                    IntFrontSpace = value.FrontSpace;
                    // Boxes and lines show their colour as BackColor and other elements as
                    // ForeColor, which matches where GetFontStyle writes FColor back.
                    if (value.FieldType == "Box" || value.FieldType == "Vertical Line" || value.FieldType == "Horizontal Line")
                    {
                        FColor = value.BackColor;
                    }
                    else
                    {
                        FColor = value.ForeColor;
                    }
                    // In dot-matrix modes the grid shows the printer font stored on the element.
                    // An element without one is given an empty name; the FntName getter then
                    // returns defaultFnt, and the setter writes that default into DotMatrixfnt and
                    // saves it.
                    if (printmode == printmode.DotMatrix || printmode == printmode.DotWindows)
                    {
                        if (value.DotMatrixfnt != null)
                        {
                            FntName = value.DotMatrixfnt.ToString();
                        }
                        else
                        {
                            FntName = "";
                        }
                    }
                    else
                    {
                        FntName = value.Font.Name;
                    }
                    Fntload = true;
                    worddrop = value.WordDrop;
                    GroupTotal = value.GroupTotal;
                    // Only FieldType "Field" becomes Label, which the Cnttype setter uses to make
                    // Inputtext editable. Every other type becomes InputBox and leaves Inputtext
                    // read-only.
                    if (value.FieldType == "Field")
                    {
                        Cnttype = Controltype.Label;
                    }
                    else
                    {
                        Cnttype = Controltype.InputBox;
                    }
                    // Any alignment other than these three leaves cnttextalign at the previous
                    // element's value. A matching one is assigned and, since that setter has no
                    // equality check, saved again.
                    if (value.TextAlign == ContentAlignment.MiddleRight)
                    {
                        cnttextalign = DrinkDoses.Right;
                    }
                    else if (value.TextAlign == ContentAlignment.MiddleLeft)
                    {
                        cnttextalign = DrinkDoses.Left;
                    }
                    else if (value.TextAlign == ContentAlignment.MiddleCenter)
                    {
                        cnttextalign = DrinkDoses.Center;
                    }
                }
            }
        }
        /// <summary>
        /// Uses the multiline string editor; the Cnttype setter switches whether it can be edited.
        /// </summary>
        [Category("Design"),ReadOnly(false),Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor)),DisplayName("Input"),Browsable(true),Description("Input")]
        public string Inputtext
        {
            get { return _inputtext; }
            set 
            {
                if (_inputtext != value)
                {
                    _inputtext = value;
                    if (ObjCurrent != null)
                    {
                        ObjCurrent.Text = value;
                        Savedetails(ObjCurrent, Intprofile, printmode);
                    }
                }
            }
        }
        [Category("Design"),Browsable(true),ReadOnly(true),DisplayName("Type"),Description("Type")]
        public Controltype Cnttype
        {
            get { return _Cnttype; }
            set 
            { 
                _Cnttype = value;
                
                // Rewrites, through reflection, the ReadOnlyAttribute instance held by the type's
                // Inputtext descriptor. It tries the private field name first and then the
                // auto-property backing field, so either attribute implementation is covered. The
                // attribute comes from the type-level descriptor, so the change is not limited to
                // this instance.
                var property = TypeDescriptor.GetProperties(this.GetType())["Inputtext"];
                var attribute = (ReadOnlyAttribute)property.Attributes[typeof(ReadOnlyAttribute)];
                FieldInfo fieldToChange = attribute.GetType().
                GetField("isReadOnly", BindingFlags.NonPublic | BindingFlags.Instance) ?? attribute.GetType().GetField("<IsReadOnly>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance);
                if (Cnttype == Controltype.Label)
                { fieldToChange.SetValue(attribute, false); }
                else
                { fieldToChange.SetValue(attribute, true); }
            }
        }
        /// <summary>
        /// Besides storing the mode, this setter publishes the mode name and a freshly queried
        /// draft-font table to StringListConverter, then toggles grid rows. DotMatrix hides Size,
        /// Bold, UnderLine and Italic and shows Color; every other mode, DotWindows included, does
        /// the reverse. Front Space is handled separately below.
        /// </summary>
        [Browsable(false),ReadOnly(true)]
        public printmode printmode
        {
            get { return _printmode; }
            set
            {
                _printmode = value;
                StringListConverter.prntmode = value.ToString();                
                StringListConverter.DraftFont = getDraftFont();

                PropertyDescriptor descriptor7 = TypeDescriptor.GetProperties(this.GetType())["IntFrontSpace"];
                BrowsableAttribute attribute7 = (BrowsableAttribute)descriptor7.Attributes[typeof(BrowsableAttribute)];
                // The field lookup ignores case to match the attribute's private field and falls
                // back to an auto-property backing field; the same lookup is repeated for each
                // property below.
                FieldInfo fieldToChange7 = attribute7.GetType().GetField("Browsable", BindingFlags.NonPublic | BindingFlags.IgnoreCase | BindingFlags.Instance) ?? attribute7.GetType().GetField("<Browsable>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance);
                // Front Space is shown only for DotMatrix with manual spacing set to 1; DotWindows
                // hides it.
                if (printmode == printmode.DotMatrix && Intmanualsapace == 1)
                {
                    fieldToChange7.SetValue(attribute7, true);
                }
                else
                {
                    fieldToChange7.SetValue(attribute7, false);
                }


                PropertyDescriptor descriptor1 = TypeDescriptor.GetProperties(this.GetType())["FontSize"];
                BrowsableAttribute attribute1 = (BrowsableAttribute)descriptor1.Attributes[typeof(BrowsableAttribute)];
                FieldInfo fieldToChange1 = attribute1.GetType().GetField("Browsable", BindingFlags.NonPublic | BindingFlags.IgnoreCase | BindingFlags.Instance) ?? attribute1.GetType().GetField("<Browsable>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance);                
                if (printmode == printmode.DotMatrix)
                {
                    fieldToChange1.SetValue(attribute1, false);
                }
                else
                {
                    fieldToChange1.SetValue(attribute1, true);
                }

                PropertyDescriptor descriptor2 = TypeDescriptor.GetProperties(this.GetType())["Bold"];
                BrowsableAttribute attribute2 = (BrowsableAttribute)descriptor2.Attributes[typeof(BrowsableAttribute)];
                FieldInfo fieldToChange2 = attribute2.GetType().GetField("Browsable", BindingFlags.NonPublic | BindingFlags.IgnoreCase | BindingFlags.Instance) ?? attribute2.GetType().GetField("<Browsable>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance);
                if (printmode == printmode.DotMatrix)
                {
                    fieldToChange2.SetValue(attribute2, false);
                }
                else
                {
                    fieldToChange2.SetValue(attribute2, true);
                }

                PropertyDescriptor descriptor3 = TypeDescriptor.GetProperties(this.GetType())["UnderLine"];
                BrowsableAttribute attribute3 = (BrowsableAttribute)descriptor3.Attributes[typeof(BrowsableAttribute)];
                FieldInfo fieldToChange3 = attribute3.GetType().GetField("Browsable", BindingFlags.NonPublic | BindingFlags.IgnoreCase | BindingFlags.Instance) ?? attribute3.GetType().GetField("<Browsable>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance);
                if (printmode == printmode.DotMatrix)
                {
                    fieldToChange3.SetValue(attribute3, false);
                }
                else
                {
                    fieldToChange3.SetValue(attribute3, true);
                }

                PropertyDescriptor descriptor4 = TypeDescriptor.GetProperties(this.GetType())["Italic"];
                BrowsableAttribute attribute4 = (BrowsableAttribute)descriptor4.Attributes[typeof(BrowsableAttribute)];
                FieldInfo fieldToChange4 = attribute4.GetType().GetField("Browsable", BindingFlags.NonPublic | BindingFlags.IgnoreCase | BindingFlags.Instance) ?? attribute4.GetType().GetField("<Browsable>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance);
                if (printmode == printmode.DotMatrix)
                {
                    fieldToChange4.SetValue(attribute4, false);
                }
                else
                {
                    fieldToChange4.SetValue(attribute4, true);
                }

                // Color is the one row with inverted logic: visible in DotMatrix mode, hidden
                // otherwise.
                PropertyDescriptor descriptor5 = TypeDescriptor.GetProperties(this.GetType())["FColor"];
                BrowsableAttribute attribute5 = (BrowsableAttribute)descriptor5.Attributes[typeof(BrowsableAttribute)];
                FieldInfo fieldToChange5 = attribute5.GetType().GetField("Browsable", BindingFlags.NonPublic | BindingFlags.IgnoreCase | BindingFlags.Instance) ?? attribute5.GetType().GetField("<Browsable>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance);
                if (printmode == printmode.DotMatrix)
                {
                    fieldToChange5.SetValue(attribute5, true);
                }
                else
                {
                    fieldToChange5.SetValue(attribute5, false);
                }
            }
        }
        /// <summary>
        /// Accepts at most 4 decimal places. A value of 5 is ignored and the old value stays, while
        /// 2 is stored as the element's NumFormat and saved.
        /// </summary>
        [Category("Layout"),ReadOnly(false),DisplayName("Decimal value"),Browsable(true)]
        public int decimalvalue
        {
            get { return _decimalvalue; }
            set 
            {
                if (_decimalvalue != value)
                {
                    if (value <= 4)
                    {
                        _decimalvalue = value;
                        if (ObjCurrent != null)
                        {
                            ObjCurrent.NumFormat = value;
                            Savedetails(ObjCurrent, Intprofile, printmode);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Its drop-down list comes from StringListConverter, which fills it according to the
        /// current print mode.
        /// </summary>
        [Category("Font"),Description("Font"),DisplayName("Name"),ReadOnly(false)]
        [TypeConverter(typeof(StringListConverter))]
        public string FntName
        {
            get 
            {
                // The default is cached in userFnt, so a later change of defaultFnt does not
                // affect this instance.
                if (string.IsNullOrEmpty(userFnt))
                {
                    userFnt = StringListConverter.defaultFnt;
                }
                return userFnt;
            }

            // Null becomes the default font. GetFontStyle carries the name into the element's
            // Font. Only dot-matrix modes also store the name as DotMatrixfnt and save, and that
            // happens even while Fntload is false.
            set
            {
                if (value == null)
                { value = StringListConverter.defaultFnt; }
                userFnt = value;
                GetFontStyle();
                if (ObjCurrent != null)
                {
                    if (printmode == printmode.DotMatrix || printmode == printmode.DotWindows)
                    {
                        ObjCurrent.DotMatrixfnt = FntName;
                        Savedetails(ObjCurrent, Intprofile, printmode);
                    }
                }
            }
        }
        /// <summary>
        /// Kept as text chosen from StringListConverter1's list; GetFontStyle parses it with
        /// float.Parse and treats 0 as 10 points.
        /// </summary>
        [Category("Font"),Browsable(true),ReadOnly(false),DisplayName("Size"),DefaultValue(8)]
        [TypeConverter(typeof(StringListConverter1))]
        public string FontSize
        {
            get { return _FontSize; }
            set
            {
                _FontSize = value;
                GetFontStyle();
            }
        }
        /// <summary>
        /// GetFontStyle applies it to BackColor, ForeColor or both, depending on the element type;
        /// the printmode setter shows this row only in DotMatrix mode.
        /// </summary>
        [Category("Font"),Browsable(true),ReadOnly(false)]
        [DisplayName("Color")]
        [Editor(typeof(MyColorEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(MyTypeConverter))]
        public Color FColor
        {
            get { return _FColor; }
            set 
            { 
                _FColor = value;
                GetFontStyle(); 
            }
        }
        /// <summary>
        /// Bold, UnderLine and Italic have no equality check: each assignment rebuilds the font and
        /// saves the element, unless Fntload is false.
        /// </summary>
        [Category("Font"), DisplayName("Bold"), Browsable(true), ReadOnly(false),DefaultValue(false)]
        public bool Bold
        {
            get { return _Bold; }
            set 
            { 
                _Bold = value;
                GetFontStyle();
            }
        }

        [Category("Font"), DisplayName("UnderLine"), Browsable(true), ReadOnly(false),DefaultValue(false)]
        public bool UnderLine
        {
            get { return _UnderLine; }
            set 
            { 
                _UnderLine = value;
                GetFontStyle();
            }
        }

        [DefaultValue(false), Category("Font"), DisplayName("Italic"), Browsable(true), ReadOnly(false)]
        public bool Italic
        {
            get { return _Italic; }
            set
            {
                _Italic = value;
                GetFontStyle();
            }
        }
        /// <summary>
        /// Write-only hook that replaces the shared font list; GetStandardValuesSupported
        /// overwrites that list whenever it returns true.
        /// </summary>
        [Browsable(false)]
        public string[] AvailableUserList
        {
            set { StringListConverter.value = value; }
        }
        /// <summary>
        /// Write-only hook for the static list behind the Size drop-down.
        /// </summary>
        [Browsable(false)]
        public string[] AvailableUsersize
        {
            set { StringListConverter1.value = value; }
        }
        /// <summary>
        /// Builds a Font from FntName and FontSize, applies the chosen styles, puts the font and
        /// FColor on ObjCurrent and saves. It returns without effect while Fntload is false; with
        /// no ObjCurrent the font is built but not used.
        /// </summary>
        public void GetFontStyle()
        {
            if (!Fntload)
            { return; }
            // A size of "0" is replaced by 10 points, so "0" gives a 10 pt font and "9" a 9 pt
            // one.
            Font ft = new Font(FntName,float.Parse(FontSize) == 0 ? 10 : float.Parse(FontSize));
                // The chain covers the seven non-empty style combinations; for example, Bold and
                // UnderLine without Italic gives Bold | Underline. With none set, the regular font
                // built above is kept.
                if (Bold == true && Italic == true && UnderLine == true)
                {
                    ft = new System.Drawing.Font(ft, FontStyle.Bold | FontStyle.Italic | FontStyle.Underline);
                }
                else if (Bold == false && Italic == true && UnderLine == true)
                {
                    ft = new System.Drawing.Font(ft, FontStyle.Italic | FontStyle.Underline);
                }
                else if (Bold == true && Italic == false && UnderLine == true)
                {
                    ft = new System.Drawing.Font(ft, FontStyle.Bold | FontStyle.Underline);
                }
                else if (Bold == true && Italic == true && UnderLine == false)
                {
                    ft = new System.Drawing.Font(ft, FontStyle.Bold | FontStyle.Italic);
                }
                else if (Bold == false && Italic == false && UnderLine == true)
                {
                    ft = new System.Drawing.Font(ft, FontStyle.Underline);
                }
                else if (Bold == true && Italic == false && UnderLine == false)
                {
                    ft = new System.Drawing.Font(ft, FontStyle.Bold);
                }
                else if (Bold == false && UnderLine == false && Italic == true)
                {
                    ft = new System.Drawing.Font(ft, FontStyle.Italic);
                }

            if (ObjCurrent != null)
            {
                ObjCurrent.Font = ft;
                // Boxes take the colour as background, and lines take it as both colours and lose
                // their border. Summary keeps its colours, and all other elements take it as text
                // colour.
                if (ObjCurrent.FieldType == "Box")
                {
                    ObjCurrent.BackColor = FColor;
                }
                else if (ObjCurrent.FieldType == "Vertical Line" || ObjCurrent.FieldType == "Horizontal Line")
                {
                    ObjCurrent.BackColor = FColor;
                    ObjCurrent.ForeColor = FColor;
                    ObjCurrent.BorderStyle = BorderStyle.None;
                }
                else if (ObjCurrent.FieldType != "Summary")
                {
                    ObjCurrent.ForeColor = FColor;
                }
                Savedetails(ObjCurrent, Intprofile, printmode);
            }
        }
    }
}
