/*
 * Draws GUI text in styles loaded by LoadFont, which returns each style's list index as the font
 * ID the other methods take. Draw aligns the text horizontally by measuring it with the style,
 * colors the style and places a label whose area is the full screen size. ChopString splits a
 * message into lines at spaces where a line would exceed a width, measuring each candidate with
 * Width, so its font ID must be one LoadFont returned.
 */
using System.Collections.Generic;
using UnityEngine;

class GameText
    {

        /* Members */

        private List<GUIStyle> font;
        private GameVector v2FinalPosition;
        private Rect rArea;
        private GUIContent guiContent;
        private Color clrTemp;




        /* Methods */
        public GameText()
        {
            font = new List<GUIStyle>();
            v2FinalPosition = new GameVector(0);
            rArea = new Rect(0, 0, 0, 0);
            guiContent = new GUIContent();
        }
        public void Draw(string sText, int iFontID, GameVector v2Position, GameTextAlignment alignment, float fBaseDepth, float fDepth, GameColor clr, bool bTop, int iVertOffset = 0)
        {
            if (!bTop)
            {
                return;
            }
            v2FinalPosition.fX = 0;
            v2FinalPosition.fY = 0;
            
            switch (alignment)
            {
                case GameTextAlignment.LEFT:
                {
                    v2FinalPosition.fX = v2Position.fX;
                    v2FinalPosition.fY = v2Position.fY + iVertOffset;
                    break;
                }
                case GameTextAlignment.CENTER:
                {
                    guiContent.text = sText;
                    // Centering shifts left by half the measured width: 120-pixel text at x 400
                    // starts at 340.
                    v2FinalPosition.fX = v2Position.fX - font[iFontID].CalcSize(guiContent).x / 2;
                    v2FinalPosition.fY = v2Position.fY + iVertOffset;
                    break;
                }
                case GameTextAlignment.RIGHT:
                {
                    guiContent.text = sText;
                    v2FinalPosition.fX = v2Position.fX - font[iFontID].CalcSize(guiContent).x;
                    v2FinalPosition.fY = v2Position.fY + iVertOffset;
                    break;
                }
            }

             // The color is written into the shared style, so it stays on that font ID until the
             // next Draw sets it.
             font[iFontID].normal.textColor = clr.ToColor(true);

            rArea.x = v2FinalPosition.fX ;
            rArea.y = v2FinalPosition.fY ;
            rArea.width = GameScreen.Width;
            rArea.height = GameScreen.Height;

            // GUI.Label draws only during OnGUI, so Draw must be called from there.
            GUI.Label(rArea, sText, font[iFontID]);
        }
        public int LoadFont(string sFont, int iSize)
        {
            // IDs are list indices: the first font loaded is 0, the next 1.
            int iID = font.Count;

            // Font assets are looked up as Fonts/name_size, for example Fonts/Title_24.
            Font ftTemp = (Font)Resources.Load("Fonts/" + sFont + "_" + iSize);
            GUIStyle gsTemp = new GUIStyle();
            gsTemp.font = ftTemp;
            gsTemp.fontSize = iSize;
            font.Add(gsTemp);

            return iID;
        }

    public float Width(string sText, int iFontID)
    {
        return font[iFontID].CalcSize(new GUIContent(sText)).x;
    }
    public float Height(string sText, int iFontID)
    {
        return font[iFontID].CalcSize(new GUIContent(sText)).y;
    }

    /// <summary>
    /// Appends a space to the caller's string through ref. It breaks only at spaces. When text from
    /// iStart through a space is wider than fWidth, it backs up to the previous space, emits the
    /// part before it, and rescans from there; a word with no space before it is emitted whole.
    /// </summary>
    public static void ChopString(ref GameText gtm, ref int iFntID, ref string sMsg, float fWidth, out List<string> sList)
    {
        sList = new List<string>();
        sMsg = sMsg + " ";

        int iStart = 0;
        int iCurr = 0;
        int iAmount = 0;

        for (int i = 0; i < sMsg.Length; i++)
        {
            iAmount++;

            bool bOverFlow = false;
            // iCurr is the index tested for a space; after a break it runs one ahead of i, so it
            // can reach sMsg.Length on the last pass, and the remainder is then added as the final
            // line.
            if (iCurr == sMsg.Length)
            {
                bOverFlow = true;
            }

            if (!bOverFlow)
            {
                // Width is tested only at spaces, over the text from iStart through this space.
                if (sMsg.Substring(iCurr, 1) == " " && gtm.Width(sMsg.Substring(iStart, iAmount), iFntID) > fWidth)
                {
                    int j = iAmount - 1;
                    // Walks back from before this space to the previous space within the current
                    // line; j ends at 0 when there is none.
                    while (j > 0)
                    {
                        j--;

                        if (sMsg.Substring(iStart + j, 1) == " ")
                        {
                            break;
                        }
                    }
                    // A single word wider than fWidth gets a line of its own, up to this space.
                    if (j == 0)
                    {
                        j = iCurr - iStart;
                    }

                    // Rewinds i so the scan resumes at the new line start.
                    i -= (iAmount - j);
                    sList.Add(sMsg.Substring(iStart, j).Trim());
                    iStart += j;
                    iAmount = 0;

                    iCurr = iStart;
                }
            }
            else
            {
                sList.Add(sMsg.Substring(iStart, iAmount).Trim());
            }
            iCurr++;
        }

        // Reached when no break occurred, so the whole text becomes one line, keeping the space
        // appended above.
        if (sList.Count == 0)
        {
            sList.Add(sMsg);
        }

    }

}
