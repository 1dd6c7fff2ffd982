using UnityEngine;

// The CRT screen post-process effect on the camera (shader "Custom/CRT"), switched on and set up by
// CameraEffectsManager. Nothing is drawn here, so it holds the values the shader would be given.
public class CRT : MonoBehaviour
{
    public Shader curShader;
    public float Gamma;
    public float YExtra;
    public float CurvatureSet1;
    public float CurvatureSet2;
    public float Distortion;
    public float DotWeight;
    public Color rgb1;
    public Color rgb2;
    public CRTScanLinesSizes scanSize;
}
