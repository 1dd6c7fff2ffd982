/*
 * Reads the saved scanline mode from PlayerPrefs on Awake and applies it through a CRT component
 * that it adds to its own GameObject. SetScanlinesMode saves each new mode and configures the CRT.
 * Mode 0 or below turns the CRT off, mode 1 or 2 turns it on with a different scanline size and
 * dot weight, and any other positive mode leaves the scanline size and dot weight as they were.
 */
using UnityEngine;

public class CameraEffectsManager : MonoBehaviour 
{
	private CRT CRT { get; set; }
	
	
	private int ScanlinesMode { get; set; }
    
	void Awake()
    {
        this.CRT = this.gameObject.AddComponent<CRT>();

        // The -1 start value makes the first SetScanlinesMode call apply even mode 0, so the CRT
        // component is always set up once.
        this.ScanlinesMode = -1;

        // Set scanlines
	    if (PlayerPrefs.HasKey("Scanlines"))
	    {
	        SetScanlinesMode (PlayerPrefs.GetInt("Scanlines"));
	    }
        else
        {
            SetScanlinesMode (0);
        }
	}

    public void SetScanlinesMode (int mode)
    {
        // Calls with the current mode do nothing, so PlayerPrefs is written only when the mode
        // changes.
        if (this.ScanlinesMode != mode)
        {
            PlayerPrefs.SetInt("Scanlines", mode);      
            this.ScanlinesMode = mode;

            if (mode > 0)
            {
                this.CRT.enabled = true;
                this.CRT.curShader = Shader.Find("Custom/CRT");
                this.CRT.Gamma = 1.0f;
                this.CRT.YExtra = 0.5f;
                this.CRT.CurvatureSet1 = 0.5f;
                this.CRT.CurvatureSet2 = -0.2f;
                this.CRT.Distortion = 0.35f;
                this.CRT.rgb1 = new Color(0.8f, 0.8f, 0.8f, 1.0f);
                this.CRT.rgb2 = Color.white;

                switch (mode)
                {
                    case 1:
                        this.CRT.scanSize = CRTScanLinesSizes.S512;
                        this.CRT.DotWeight = 2f;
                        break;
                    
                    case 2:
                        this.CRT.scanSize = CRTScanLinesSizes.S1024;
                        this.CRT.DotWeight = 1f;
                        break;
                }
            }
            else
            {
                this.CRT.enabled = false;
            }
        }
    }
}
