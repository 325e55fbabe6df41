/*
 * Static helpers for immediate-mode Unity GUI that take rectangles in screen fractions (0 to 1),
 * scale them to pixels and usually treat the rectangle's x and y as its center. The small
 * serializable classes pair a rectangle with text, a value, a color or an image. Their overloads
 * unpack them and forward to the Rect-based methods, which call GUI. Init must run before
 * Rectangle so that the shared one-pixel white texture exists. Several methods change GUI.color or
 * GUI.matrix. ColorSaver and a saved matrix undo temporary changes, but Rectangle and Toggle leave
 * their color set.
 */
using UnityEngine;

// NOTE: The coordinate system uses UnityGUI by default, in which the origin
//       of the screen space is at the top left (to change, use GetCenteredInvScreenSpaceRect()).
//       Positive x --> right, while positive y --> down, so bottom Y is calculated
//       as top Y + height.
// 
// NOTE2: Supported gui methods are: 
//            - Label() & RelativeLabel()
//            - Button() & RelativeButton()
//            - Box()
//            - Rectangle() & RelativeRectangle()
//            - DrawTexture() & DrawRelativeTexture()

public class ggGuiHelper
{
    /// <summary>
    /// Built by CreateWhiteTexture and null until then; Rectangle tints it with GUI.color to paint
    /// solid blocks.
    /// </summary>
    private static Texture2D mWhiteTexture = null;
    
    /// <summary>
    /// Text tied to a rectangle in screen fractions; the default rectangle is full-screen size
    /// before centering. Boolean, Float and Int add a value that Label can show, and ID and Reset
    /// serve TextField.
    /// </summary>
    [System.Serializable]
    public class String
    {
        public Rect  m_Rect   = new Rect(0.0f, 
                                         0.0f, 
                                         1.0f, 
                                         1.0f);
        public string m_String = string.Empty;
        
        public override string ToString() {
            return m_String;
        }
        
        /// <summary>
        /// Zero means no ID has been assigned yet; TextField gives the field a number from its
        /// counter on first use.
        /// </summary>
        private int mID;
        
        public int ID {
            get {
                return mID;
            }
        }

        /// <summary>
        /// Set by TextField after it clears the text on first focus, so the clearing happens only
        /// once.
        /// </summary>
        private bool mReset;

        public bool Reset {
            get {
                return mReset;
            }
            set {
                mReset = value;
            }
        }

        public void Init(int id) {
            mID = id;
        }
    }
    
    [System.Serializable]
    public class Boolean : String
    {
        public bool m_Value = false;
    }

    [System.Serializable]
    public class Float : String
    {
        public float m_Value = 0.0f;
    }

    [System.Serializable]
    public class Int : String
    {
        public int m_Value = 0;
    }

    [System.Serializable]
    public class Color
    {
        public Rect  m_Rect  = new Rect(0.0f, 
                                        0.0f, 
                                        1.0f, 
                                        1.0f);
        public UnityEngine.Color m_Color = UnityEngine.Color.white;
    }

    [System.Serializable]
    public class Image
    {
        public Rect    m_Rect  = new Rect(0.0f, 
                                          0.0f, 
                                          1.0f, 
                                          1.0f);
        public UnityEngine.Texture m_Image = null;
    }

    [System.Serializable]
    public class Texture
    {
        public Rect      m_Rect  = new Rect(0.0f, 
                                            0.0f, 
                                            1.0f, 
                                            1.0f);
        public Texture2D m_Image = null;
    }

    /// <summary>
    /// Holds one saved skin in a static field, so a second Save before Restore overwrites the
    /// first.
    /// </summary>
    public class SkinSaver
    {
        private static GUISkin mSkin;
        
        public static void Save() {
            mSkin = GUI.skin;
        }
        public static void Restore() {
            GUI.skin = mSkin;
        }
    }

    /// <summary>
    /// Works like SkinSaver with a single static slot: Save calls don't stack, and Restore puts
    /// back the last color saved.
    /// </summary>
    public class ColorSaver
    {
        private static UnityEngine.Color mColor;
        
        public static void Save() {
            mColor = GUI.color;
        }
        public static void Restore() {
            GUI.color = mColor;
        }
    }

    /// <summary>
    /// Instantiates the prefab and sets the text of its GUIText component, so the prefab must be a
    /// GameObject that carries one.
    /// </summary>
    public static void SpawnGuiText(GameObject a_Prefab, string a_Text)
    {
        GameObject lTextObj = Object.Instantiate(a_Prefab) as GameObject;
        lTextObj.guiText.text = a_Text;
    }

    /// <summary>
    /// Creates the 1x1 white texture only once; later calls keep the existing one.
    /// </summary>
    public static void CreateWhiteTexture()
    {
        if (mWhiteTexture == null)
        {
            mWhiteTexture = new Texture2D(1, 1, TextureFormat.RGBA32, false);
            mWhiteTexture.SetPixel(0, 0, UnityEngine.Color.white);
            mWhiteTexture.wrapMode = TextureWrapMode.Repeat;
            mWhiteTexture.Apply();
        }
    }

    public static Texture2D GetWhiteTexture()
    {
        return mWhiteTexture;
    }

    public static void Init()
    {
        CreateWhiteTexture();
    }

    /// <summary>
    /// Scales every component by the screen size. On 800x600, Rect(0.5, 0.5, 0.25, 0.1) becomes
    /// (400, 300, 200, 60) pixels, not yet centered.
    /// </summary>
    public static Rect GetScreenSpaceRect(Rect a_Rect)
    {
        return new Rect(a_Rect.x * Screen.width,
                        a_Rect.y * Screen.height,
                        a_Rect.width * Screen.width,
                        a_Rect.height * Screen.height);
    }
    /// <summary>
    /// Works like GetScreenSpaceRect but measures y up from the bottom edge: y 0.25 on a 600-pixel
    /// screen gives 600 - 150 = 450.
    /// </summary>
    private static Rect GetInvScreenSpaceRect(Rect a_Rect)
    {
        return new Rect(a_Rect.x * Screen.width,
                        Screen.height - a_Rect.y * Screen.height,
                        a_Rect.width * Screen.width,
                        a_Rect.height * Screen.height);
    }
    /// <summary>
    /// Treats x and y as the center, so the example (400, 300, 200, 60) shifts by half its size to
    /// (300, 270, 200, 60).
    /// </summary>
    public static Rect GetCenteredScreenSpaceRect(Rect a_Rect)
    {
        Rect lScreenSpaceRect = GetScreenSpaceRect(a_Rect);

        lScreenSpaceRect.x -= lScreenSpaceRect.width * 0.5f;
        lScreenSpaceRect.y -= lScreenSpaceRect.height * 0.5f;

        return lScreenSpaceRect;
    }
    /// <summary>
    /// Adds the offset in screen fractions before scaling, then centers. On 800x600, offset (0.1,
    /// 0) with Rect(0.5, 0.5, 0.2, 0.1) gives the center (480, 300) and the pixel rect (400, 270,
    /// 160, 60).
    /// </summary>
    public static Rect GetRelativeCenteredScreenSpaceRect(Vector2 a_Pos, Rect a_Rect)
    {
        Rect lScreenSpaceRect = new Rect(a_Rect.x + a_Pos.x, a_Rect.y + a_Pos.y, a_Rect.width, a_Rect.height);
        lScreenSpaceRect = GetScreenSpaceRect(lScreenSpaceRect);
        lScreenSpaceRect.x -= lScreenSpaceRect.width * 0.5f;
        lScreenSpaceRect.y -= lScreenSpaceRect.height * 0.5f;
        
        return lScreenSpaceRect;
    }
    /// <summary>
    /// Applies the same offset as the centered variant but keeps x and y as the top-left corner.
    /// Only RelativeLabel uses it; the relative buttons, rectangles and textures center.
    /// </summary>
    public static Rect GetRelativeScreenSpaceRect(Vector2 a_Pos, Rect a_Rect)
    {
        Rect lScreenSpaceRect = new Rect(a_Rect.x + a_Pos.x, a_Rect.y + a_Pos.y, a_Rect.width, a_Rect.height);
        lScreenSpaceRect = GetScreenSpaceRect(lScreenSpaceRect);
        
        return lScreenSpaceRect;
    }
    /// <summary>
    /// Centers after the bottom-up flip, so y gives the center's height above the bottom edge.
    /// </summary>
    public static Rect GetCenteredInvScreenSpaceRect(Rect a_Rect)
    {
        Rect lScreenSpaceRect = GetInvScreenSpaceRect(a_Rect);

        lScreenSpaceRect.x -= lScreenSpaceRect.width * 0.5f;
        lScreenSpaceRect.y -= lScreenSpaceRect.height * 0.5f;

        return lScreenSpaceRect;
    }

    /// <summary>
    /// Converts pixels to screen fractions, the reverse of GetScreenSpaceVec: (400, 150) on 800x600
    /// gives (0.5, 0.25).
    /// </summary>
    public static Vector2 GetViewportSpaceVec(Vector2 a_Vec)
    {
        return new Vector2(a_Vec.x / Screen.width, a_Vec.y / Screen.height);
    }
    public static Vector2 GetScreenSpaceVec(Vector2 a_Vec)
    {
        return new Vector2(a_Vec.x * Screen.width, a_Vec.y * Screen.height);
    }

    public static void Label(Rect a_Rect, string a_String)
    {
        GUI.Label(GetCenteredScreenSpaceRect(a_Rect), a_String);
    }
    
    public static void Label(String a_guiString)
    {
        Label(a_guiString.m_Rect, a_guiString.m_String);
    }
    
    /// <summary>
    /// Float derives from String, so this resolves to the String overload and shows the caption
    /// followed by "= " and the value.
    /// </summary>
    public static void Label(Float f)
    {
        Label(f, "= " + f.m_Value);
    }
    
    public static void Label(Boolean b)
    {
        Label(b, "= " + b.m_Value);
    }
    
    public static void Label(String a_guiString, string extra) {
        Label(a_guiString.m_Rect, a_guiString.m_String + extra);
    }
    
    public static void RelativeLabel(Vector2 a_Pos, Rect a_Rect, string a_String)
    {
        GUI.Label(GetRelativeScreenSpaceRect(a_Pos, a_Rect), a_String);
    }

    public static void RelativeLabel(Vector2 a_Pos, String a_guiString)
    {
        RelativeLabel(a_Pos, a_guiString.m_Rect, a_guiString.m_String);
    }

    /// <summary>
    /// Holds the result of the latest Button(Rect, string) call. Each call overwrites it, so with
    /// several buttons it reflects the last one drawn.
    /// </summary>
    private static bool wButtonWasPressed;

    /// <summary>
    /// Reads and then clears the flag, so each press is reported once. Only overloads routed
    /// through Button(Rect, string) set it; image, texture and relative buttons leave it alone.
    /// </summary>
    public static bool ButtonWasPressed()
    {
        bool lButtonWasPressed = wButtonWasPressed;
        wButtonWasPressed = false;
        return lButtonWasPressed;
    }


    public static bool Button(Rect a_Rect, string a_String)
    {
        wButtonWasPressed = GUI.Button(GetCenteredScreenSpaceRect(a_Rect), a_String);
        return wButtonWasPressed;
    }

    public static void Box(Rect a_Rect, string a_String) {
        GUI.Box(GetCenteredScreenSpaceRect(a_Rect), a_String);
    }
    
    /// <summary>
    /// Leaves GUI.color white after drawing, so a tint set before the toggle is not carried on.
    /// </summary>
    public static bool Toggle(Rect a_Rect, string a_String, bool a_Value) {
        GUI.color = UnityEngine.Color.white;
        return GUI.Toggle(GetCenteredScreenSpaceRect(a_Rect), a_Value, a_String);
    }
    
    public static bool Toggle(ref Boolean m_ShowPreview)
    {
        m_ShowPreview.m_Value = Toggle(m_ShowPreview, m_ShowPreview.m_Value);
        return m_ShowPreview.m_Value;
    }
    
    public static bool RelativeButton(Vector2 a_Pos, Rect a_Rect, string a_String)
    {
        return GUI.Button(GetRelativeCenteredScreenSpaceRect(a_Pos, a_Rect), a_String);
    }
    
    public static bool Button(String a_guitString)
    {
        return Button(a_guitString.m_Rect, a_guitString.m_String);
    }

    /// <summary>
    /// after chooses whether the extra text goes after or before the caption.
    /// </summary>
    public static bool Button(String a_guitString, string extra, bool after)
    {
        if (after)
        {
            return Button(a_guitString.m_Rect, a_guitString.m_String + extra);
        }
        else
        {
            return Button(a_guitString.m_Rect, extra + a_guitString.m_String);
        }
    }

    public static void Box(String a_guitString)
    {
        Box(a_guitString.m_Rect, a_guitString.m_String);
    }

    public static bool Toggle(String a_guitString, bool a_Value)
    {
        return Toggle(a_guitString.m_Rect, a_guitString.m_String, a_Value);
    }

    public static bool Button(Image a_guitImage)
    {
        return Button(a_guitImage.m_Rect, a_guitImage.m_Image);
    }

    public static bool RelativeButton(Vector2 a_Pos, Image a_guitTexture)
    {
        return RelativeButton(a_Pos, a_guitTexture.m_Rect, a_guitTexture.m_Image);
    }

    public static bool Button(Texture a_guitTexture)
    {
        return Button(a_guitTexture.m_Rect, a_guitTexture.m_Image);
    }

    public static bool RelativeButton(Vector2 a_Pos, Texture a_guitTexture)
    {
        return RelativeButton(a_Pos, a_guitTexture.m_Rect, a_guitTexture.m_Image);
    }

    /// <summary>
    /// A disabled button is still drawn, greyed by a temporary GUI.color, but its click is thrown
    /// away and false is returned.
    /// </summary>
    public static bool Button(Image a_guitTexture, bool a_Enabled) {
        if (a_Enabled) {
            return Button(a_guitTexture.m_Rect, a_guitTexture.m_Image);
        }

        ColorSaver.Save();
        GUI.color = UnityEngine.Color.grey;
        Button(a_guitTexture.m_Rect, a_guitTexture.m_Image);
        ColorSaver.Restore();

        return false;
    }

    /// <summary>
    /// Relative form of the disabled pattern above: it is drawn grey and never reports a click.
    /// </summary>
    public static bool RelativeButton(Vector2 a_Pos, Image a_guitTexture, bool a_Enabled) {
        if (a_Enabled) {
            return RelativeButton(a_Pos, a_guitTexture.m_Rect, a_guitTexture.m_Image);
        }

        ColorSaver.Save();
        GUI.color = UnityEngine.Color.grey;
        RelativeButton(a_Pos, a_guitTexture.m_Rect, a_guitTexture.m_Image);
        ColorSaver.Restore();

        return false;
    }

    public static bool Button(Texture a_guitTexture, bool a_Enabled) {
        if (a_Enabled) {
            return Button(a_guitTexture.m_Rect, a_guitTexture.m_Image);
        }

        ColorSaver.Save();
        GUI.color = UnityEngine.Color.grey;
        Button(a_guitTexture.m_Rect, a_guitTexture.m_Image);
        ColorSaver.Restore();

        return false;
    }

    /// <summary>
    /// Draws a button with no caption over the rectangle; the m_Color field is not used here.
    /// </summary>
    public static bool Button(Color a_guitColor)
    {
        return Button(a_guitColor.m_Rect, string.Empty);
    }

    public static bool RelativeButton(Vector2 a_Pos, Color a_guitColor)
    {
        return RelativeButton(a_Pos, a_guitColor.m_Rect, string.Empty);
    }
    
    /// <summary>
    /// A zero angle skips the matrix work. Otherwise the GUI is rotated about the rectangle's x and
    /// y in pixels, which is the button's center because Button centers on that point. GUI.matrix
    /// is then restored so later controls are not rotated.
    /// </summary>
    public static bool RotatedButton(String a_guitString, float a_Angle)
    {
        if (a_Angle == 0.0f)
        {
            return Button(a_guitString.m_Rect, a_guitString.m_String);
        }
        else
        {
            Matrix4x4 lCurMatrix = GUI.matrix;
            GUIUtility.RotateAroundPivot(a_Angle, GetScreenSpaceVec(new Vector2(a_guitString.m_Rect.x, a_guitString.m_Rect.y)));
            bool lReturnValue = Button(a_guitString.m_Rect, a_guitString.m_String);
            GUI.matrix = lCurMatrix;
            return lReturnValue;
        }
    }
    
    public static bool Button(Rect a_Rect, UnityEngine.Texture a_Texture)
    {
        return GUI.Button(GetCenteredScreenSpaceRect(a_Rect), a_Texture);
    }
    public static bool RelativeButton(Vector2 a_Pos, Rect a_Rect, UnityEngine.Texture a_Texture)
    {
        return GUI.Button(GetRelativeCenteredScreenSpaceRect(a_Pos, a_Rect), a_Texture);
    }

    /// <summary>
    /// Tints the shared white texture through GUI.color and does not restore the color afterwards.
    /// </summary>
    public static void Rectangle(Rect a_Rect, UnityEngine.Color a_Color)
    {
        GUI.color = a_Color;
        GUI.DrawTexture(GetCenteredScreenSpaceRect(a_Rect), mWhiteTexture);
    }
    public static void RelativeRectangle(Vector2 a_Pos, Rect a_Rect, UnityEngine.Color a_Color)
    {
        GUI.color = a_Color;
        GUI.DrawTexture(GetRelativeCenteredScreenSpaceRect(a_Pos, a_Rect), mWhiteTexture);
    }
    
    public static void Rectangle(Color a_Color)
    {
        Rectangle(a_Color, 1.0f);
    }

    /// <summary>
    /// Multiplies all four channels, alpha included: white at intensity 0.5 gives (0.5, 0.5, 0.5,
    /// 0.5), half as bright and half transparent.
    /// </summary>
    public static void Rectangle(Color a_Color, float a_Intensity)
    {
        Rectangle(a_Color.m_Rect, a_Color.m_Color * a_Intensity);
    }

    public static void RelativeRectangle(Vector2 a_Pos, Color a_Color)
    {
        RelativeRectangle(a_Pos, a_Color.m_Rect, a_Color.m_Color);
    }

    public static void DrawTexture(Texture a_Texture)
    {
        DrawTexture(a_Texture.m_Rect, a_Texture.m_Image);
    }
    public static void DrawTexture(Rect a_Rect, UnityEngine.Texture a_Texture)
    {
        GUI.DrawTexture(GetCenteredScreenSpaceRect(a_Rect), a_Texture);
    }
    public static void DrawRelativeTexture(Vector2 a_Pos, Texture a_Texture)
    {
        DrawRelativeTexture(a_Pos, a_Texture.m_Rect, a_Texture.m_Image);
    }
    public static void DrawRelativeTexture(Vector2 a_Pos, Rect a_Rect, UnityEngine.Texture a_Texture)
    {
        GUI.DrawTexture(GetRelativeCenteredScreenSpaceRect(a_Pos, a_Rect), a_Texture);
    }

    public static void DrawTexture(Image a_guitImage)
    {
        DrawTexture(a_guitImage.m_Rect, a_guitImage.m_Image);
    }
    public static void DrawRelativeTexture(Vector2 a_Pos, Image a_guitImage)
    {
        DrawRelativeTexture(a_Pos, a_guitImage.m_Rect, a_guitImage.m_Image);
    }

    /// <summary>
    /// Covers the whole screen in pixels, ignores the fraction rectangles, and puts back the
    /// previous GUI.color afterwards.
    /// </summary>
    public static void DrawTexture(UnityEngine.Texture a_Texture, UnityEngine.Color a_Color)
    {
        ColorSaver.Save();
        GUI.color = a_Color;
        GUI.DrawTexture(new Rect(0.0f, 0.0f, Screen.width, Screen.height), a_Texture);
        ColorSaver.Restore();
    }
    
    /// <summary>
    /// Shared counter for TextField IDs. It is incremented before use, so the first ID is 1 and
    /// never collides with the unassigned 0.
    /// </summary>
    private static int mTextID = 0;
    
    /// <summary>
    /// Names the control by the field's ID so the focus check can recognise this field among the
    /// controls.
    /// </summary>
    public static void TextField(ref String o_guitString)
    {
        if (o_guitString.ID == 0)
        {
            o_guitString.Init(mTextID = mTextID + 1); 
        }
        
        string lControlName = string.Empty + o_guitString.ID;
        
        // Clears the text the first time this field is found focused; Reset then stays true so
        // text typed later is kept.
        if (!o_guitString.Reset && GUI.GetNameOfFocusedControl() == lControlName) {
            o_guitString.m_String = string.Empty;
            o_guitString.Reset = true;
        }
        
        GUI.SetNextControlName(lControlName);
        o_guitString.m_String = GUI.TextField(GetCenteredScreenSpaceRect(o_guitString.m_Rect), o_guitString.m_String);
        // Clears the pending name so the next control drawn does not take this field's name.
        GUI.SetNextControlName(string.Empty);
    }
}
