/*
 * Prepares the sprite's texture for a pixel-by-pixel fade. Start lists every coordinate pair in
 * arrayTex, paints each pixel and sizes the filledItems grid, in which 0 means not yet faded.
 * RandomFade paints a random remaining coordinate. FadefromCorner searches filledItems for an
 * unfaded cell, paints it and marks it -1, then sets fadeEnd once AllFilled finds no zero left.
 * Both write to the shared texture and upload it with Apply. This needs a texture that allows
 * pixel writes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FadeScript : MonoBehaviour
{
    public SpriteRenderer myRenderer;
    private List<Vector2> arrayTex;
    public Texture2D myTexture;
    private bool waitFade;
    private int rHeight;
    private int rWidth;
    private List<int> lines;
    private int[,] filledItems;
    private int indexItems;
    public bool fadeEnd;

    // Start is called before the first frame update
    void Start()
    {
        myRenderer = GetComponent<SpriteRenderer>();
        myTexture = myRenderer.sprite.texture;
        arrayTex = new List<Vector2>();

        for (int j = 0; j < myTexture.height; j++)
        {
            for (int k = 0; k < myTexture.width; k++)
            {
                arrayTex.Add(new Vector2(j, k));
                myTexture.SetPixel(j, k, new Color(0, 0, 0, 255));
            }
        }
        rHeight = myTexture.height;
        rWidth = myTexture.width;

        lines = new List<int>();
        // A new int array starts all zero, so every cell begins as not yet faded.
        filledItems = new int[rHeight,rWidth];
    }

    // Update is called once per frame
    void Update()
    {
        Debug.Log(arrayTex.Count);
    }

    public void RandomFade()
    {
        if(arrayTex.Count > 0)
        {
            int j = Random.Range(0, arrayTex.Count - 1);
            myTexture.SetPixel(System.Convert.ToInt32(arrayTex[j].x), System.Convert.ToInt32(arrayTex[j].y), new Color(0, 255, 0, 0));
            myTexture.Apply();
            // Removing the chosen entry stops the same coordinate from being picked again. Once
            // the list is empty the call does nothing.
            arrayTex.RemoveAt(j);
            // Here KeepFading only clears waitFade, which RandomFade itself never checks.
            StartCoroutine(KeepFading(.01f));
        }
        
    }

    //Fade from corner
    public void FadefromCorner()
    {
        // Once fadeEnd is set it is never cleared here, so all later calls skip the fade step.
        if(AllFilled() && fadeEnd == false)
        {
            fadeEnd = true;
        }
        // waitFade blocks further steps until KeepFading clears it, which limits fading to one pixel
        // per 0.02 seconds however often this is called.
        if (!waitFade)
        {
            if(fadeEnd == false)
            {
                if (arrayTex.Count > 0)
                {
                    int checkX = 0;
                    int newY = 0;
                    bool done = false;
                    // indexItems keeps the current row between calls while checkX scans across it.
                    // Finding a zero cell ends the search and puts that row in newY. If the cell
                    // is at column 0, the row index resets to 0; otherwise it moves on a row.
                    // Running past the last row also ends the search and resets the row index to
                    // 0.
                    while (!done)
                    {
                        if (checkX > rWidth-1)
                        {
                            checkX = 0;
                            indexItems++;
                        }
                        if (indexItems > rHeight - 1)
                        {
                            done = true;
                            indexItems = 0;
                        }
                        else if (filledItems[checkX, indexItems] == 0)
                        {
                            done = true;
                            if (checkX == 0)
                            {
                                newY = indexItems;
                                indexItems = 0;
                            }
                            else
                            {
                                newY = indexItems;
                                indexItems++;
                            }
                        }
                        else
                        {
                            checkX++;
                            if (checkX >= rWidth)
                            {
                                indexItems++;
                                checkX = 0;
                            }
                        }
                    }
                    // Both sides are scaled by rWidth, so this holds whenever checkX is below
                    // rHeight. For example, with rWidth 4 and rHeight 4, checkX 3 gives 12 < 16.
                    if ((checkX * rWidth) < rHeight * rWidth)
                    {
                        myTexture.SetPixel(checkX, newY, new Color(0, 255, 0, 0));
                        // Marking the cell -1 makes both the scan and AllFilled treat it as done.
                        filledItems[checkX, newY] = -1;
                        myTexture.Apply();
                        StartCoroutine(KeepFading(.02f));
                        waitFade = true;
                    }

                }
            }
        }
    }

    /// <summary>
    /// Releases the waitFade step lock after the delay.
    /// </summary>
    private IEnumerator KeepFading(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        waitFade = false;
    }

    /// <summary>
    /// Returns true only when no cell still holds 0. It visits the whole grid on every call.
    /// </summary>
    private bool AllFilled()
    {
        bool x =true;
        for (int i = 0; i < rHeight; i++)
        {
            for (int j = 0; j < rWidth; j++)
            {
                if(filledItems[i,j] == 0)
                {
                    x = false;
                }
            }
        }
        return x;
    }
}
