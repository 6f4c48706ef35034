/*
 * Holds an RGBA colour on a 0 to 255 scale and converts it to a Unity Color, with non-text colours
 * at half intensity.
 */
using UnityEngine;

public struct GameColor
	{
		public float fR;
		public float fG;
		public float fB;
		public float fA;

		public static Color clrTemp;

		public GameColor(GameColorPalette clr)
		{
			switch (clr)
			{
				case GameColorPalette.SOLDETIX: fR = 112; fG = 128; fB = 144; fA = 255; break;
				case GameColorPalette.BLACK: fR = fG = fB = 0; fA = 255; break;
				case GameColorPalette.WHITE:
				// Any palette entry without its own case falls back to opaque white.
				default: fR = fG = fB = 255; fA = 255; break; 
			}
		}

		public GameColor(int iR, int iG, int iB)
		{
			fR = iR;
			fG = iG;
			fB = iB;
			fA = 255;
		}

		public GameColor(int iR, int iG, int iB, int iA)
		{
			fR = iR;
			fG = iG;
			fB = iB;
			fA = iA;
		}

		public Color ToColor(bool bText = false)
		{
			if (!bText)
			{
				// Non-text colours are halved, so 255 maps to 0.5, while alpha and text colours
				// map 255 to 1.
				clrTemp.r = fR / 255.0f * 0.5f;
				clrTemp.g = fG / 255.0f * 0.5f;
				clrTemp.b = fB / 255.0f * 0.5f;
				clrTemp.a = fA / 255.0f;
			}
			else
			{
				clrTemp.r = fR / 255.0f;
				clrTemp.g = fG / 255.0f;
				clrTemp.b = fB / 255.0f;
				clrTemp.a = fA / 255.0f;
			}

			return clrTemp;
		}
	}
