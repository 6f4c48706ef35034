/*
 * Wraps one OTSprite scene object with frames, position, scale, color and depth kept in a value
 * struct. Every operation is a static method taking the struct by ref, so changes to its fields
 * persist. Each frame a caller runs Update, which hides the sprite and applies its color, then
 * Draw, which shows it again only when it is on screen and not fully transparent. BeginDraw sets a
 * shared base depth that Draw adds to each sprite's own depth, so it must run before the Draw
 * calls it applies to. Copies of the struct share the same scene object.
 */
using UnityEngine;

public struct GameSprite
{
    /* Members */
    public string sName;
    public GameVector v2Position, v2Origin, v2Scale;
    public float fRotation, fDepth;
    public bool bVisible;
    public GameColor clr;
    public float fWidth, fHeight;
    public int iFrame, iFrameCount;
    public Texture2D[] t2dImage;
    public bool bFlipped;
    private OTSprite sprite;
    private Vector2 v2TempPosition, v2TempScale;
    private static float fBaseDepth;
    private static float fTestWidth, fTestHeight, fLeft, fRight, fTop, fBottom;
    public bool bDrawnBefore;

    /* Methods */
    public GameSprite(string sName, int iFrameCount)
    {
        this.sName = sName;

        t2dImage = new Texture2D[iFrameCount];
        if (iFrameCount != 1)
        {
            for (int i = 0; i < iFrameCount; i++)
            {
                // Multi-frame images are numbered from 1, as name-1 through name-N, while a single
                // frame uses the bare name.
                t2dImage[i] = (Texture2D)Resources.Load("Textures/" + sName + "-" + (i + 1));
            }
        }
        else
        {
            t2dImage[0] = (Texture2D)Resources.Load("Textures/" + sName);
        }
        v2Position = new GameVector(0);
        v2Scale = new GameVector(1);
        fRotation = 0f;
        fDepth = 0f;
        bVisible = true;
        bFlipped = false;
        clr = new GameColor(GameColorPalette.WHITE);
        // Size comes from the first frame, so at least one frame is required.
        fWidth = t2dImage[0].width;
        fHeight = t2dImage[0].height;
        iFrame = 0;
        this.iFrameCount = iFrameCount;

        sprite = (OTSprite)OT.CreateObject(OTObjectType.Sprite).GetComponent("OTSprite");

        bDrawnBefore = false;

        v2Origin = new GameVector(0, 0);

        // (0,0) is the image's top-left corner in pixels, which SetOrigin turns into a pivot
        // value.
        GameSprite.SetOrigin(ref this, 0, 0);

        sprite.transparent = true;
        sprite.materialReference = "alpha";

        v2TempPosition = new Vector2(0, 0);
        v2TempScale = new Vector2(0, 0);

    }
    public static void Update(ref GameSprite gs)
    {
        gs.sprite.visible = false;
        gs.sprite.renderer.material.SetColor("_Color", gs.clr.ToColor(false));
    }
    public static void Draw(ref GameSprite gs, bool bIsHUD = true, float fCameraEffect = 1)
    {
        // The first Draw only marks the sprite and draws nothing, so a new sprite first appears on
        // its second Draw.
        if (!gs.bDrawnBefore)
        {
            gs.bDrawnBefore = true;
            return;
        }
        fTestWidth = (gs.fWidth * gs.v2Scale.fX);
        fTestHeight = (gs.fHeight * gs.v2Scale.fY);
        // Bounds test: the position in centred screen space, shifted by the camera offset unless
        // HUD, widened by the scaled size. E.g. width 64, scale 1, screen width 800, x = -100,
        // HUD: fLeft = -100 - 400 + 64 = -436, below -400, so the sprite is hidden.
        fLeft = gs.v2Position.fX - (GameScreen.Width / 2) + ((bIsHUD == false) ? GameCamera.v2Offset.ToVector2().x * fCameraEffect : 0) + fTestWidth;
        fRight = gs.v2Position.fX - (GameScreen.Width / 2) + ((bIsHUD == false) ? GameCamera.v2Offset.ToVector2().x * fCameraEffect : 0) - fTestWidth;
        fTop = -gs.v2Position.fY + (GameScreen.Height / 2) + ((bIsHUD == false) ? GameCamera.v2Offset.ToVector2().y * fCameraEffect : 0) + fTestHeight;
        fBottom = -gs.v2Position.fY + (GameScreen.Height / 2) + ((bIsHUD == false) ? GameCamera.v2Offset.ToVector2().y * fCameraEffect : 0) - fTestHeight;
        if ((fLeft < -GameScreen.Width / 2) || (fRight > GameScreen.Width / 2) || (fTop < -GameScreen.Height / 2) || (fBottom > GameScreen.Height / 2) || gs.clr.fA == 0)
        {
            gs.sprite.visible = false;
        }
        else
        {
            // Game coordinates grow downward from the top-left, while the scene's origin is
            // centred with y upward, hence the half-size shift and the negated y.
            gs.v2TempPosition.x = gs.v2Position.fX - OT.view.worldRect.width / 2 - GameScreen.iResChangeOffsetX;
            gs.v2TempPosition.y = -gs.v2Position.fY + OT.view.worldRect.height / 2 + GameScreen.iResChangeOffsetY;
            gs.sprite.position = gs.v2TempPosition;


            gs.sprite.position += ((bIsHUD == false) ? GameCamera.v2Offset.ToVector2() * fCameraEffect : Vector2.zero);

            gs.v2TempScale.x = gs.fWidth * gs.v2Scale.fX;
            gs.v2TempScale.y = gs.fHeight * gs.v2Scale.fY;
            gs.sprite.size = gs.v2TempScale;

            if (gs.sprite.image != gs.t2dImage[gs.iFrame])
            {
                gs.sprite.image = gs.t2dImage[gs.iFrame];
            }
            gs.sprite.visible = true;

            // The summed depth is scaled to an integer and negated: fDepth 0.5 with base 1 gives
            // -1500.
            int iDepth = -(int)((gs.fDepth + fBaseDepth) * 1000);
            if (gs.sprite.depth != iDepth)
            {
                gs.sprite.depth = iDepth;
            }

            if (gs.sprite.flipHorizontal != gs.bFlipped)
            {
                gs.sprite.flipHorizontal = gs.bFlipped;
            }

            gs.sprite.pivotPoint = gs.v2Origin.ToVector2();
            // fRotation is in radians, and the scene takes degrees turning the opposite way.
            gs.sprite.rotation = -gs.fRotation * (180 / Mathf.PI);
            gs.sprite.renderer.material.SetColor("_Color", gs.clr.ToColor(false));
        }
    }
    public static void CleanUp(ref GameSprite gs)
    {
        // The whole object goes, with its renderer, not only the sprite component.
        Object.Destroy(gs.sprite.gameObject);
    }
    public static void AddToPosition(ref GameSprite gs, float fX, float fY)
    {
        gs.v2Position.fX += fX;
        // fY is subtracted, so a positive fY moves the stored position up the screen.
        gs.v2Position.fY -= fY;
    }
    public static void SetOrigin(ref GameSprite gs, float fX, float fY)
    {
        // Converts a pixel origin into a pivot from -0.5 to 0.5 with y inverted: for a 64x32
        // image, (0,0) gives (-0.5, 0.5) and (32,16) gives (0,0).
        gs.v2Origin = new GameVector((fX / gs.fWidth) - 0.5f, 1.0f - ((fY / gs.fHeight) + 0.5f));
    }
    public static void BeginDraw(float fDepth)
    {
        fBaseDepth = fDepth;
    }
    public static void EndDraw()
    {

    }
    public static void AdvanceFrame(ref GameSprite gs)
    {
        // Wraps to frame 0 after the last, so 3 frames run 0, 1, 2, 0.
        gs.iFrame++;
        if (gs.iFrame >= gs.iFrameCount)
        {
            gs.iFrame = 0;
        }
    }
}
