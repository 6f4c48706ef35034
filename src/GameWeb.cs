/*
 * Fetches a URL's text in the background and reports progress through state, which advances only
 * when Update is polled.
 */
using UnityEngine;

class GameWeb
{
    /* Members */
    public GameWebState state;
    private string sURL;
    public string sText;
    private WWW thrdWeb;



    /* Methods */
    public GameWeb(string sURL)
    {
        // Spaces become %20 after the ends are trimmed.
        this.sURL = sURL.Trim().Replace(" ", "%20");
        state = GameWebState.RETRIEVING;
        thrdWeb = new WWW(this.sURL);
    }
    public void Update()
    {
        // Only a RETRIEVING request changes state, so it settles once into FINISHED with sText or
        // into the error state.
        if (state == GameWebState.RETRIEVING && thrdWeb.isDone)
        {
            if (thrdWeb.error == null)
            {
                state = GameWebState.FINISHED;
                sText = thrdWeb.text;
            }
            else
            {
                state = GameWebState.CRYING_LIKE_IT_DROPPED_ITS_ICE_CREAM;
                
            }
        }
    }
    public void Dispose()
    {
        if (thrdWeb != null)
        {
            thrdWeb.Dispose();
            thrdWeb = null;
            System.GC.Collect();
        }
    }
    public static void OpenURL(string sURL)
    {
        Application.OpenURL(sURL);
    }

}
