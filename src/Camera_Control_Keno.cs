/*
 * Each frame, projects the spin ball and sixteen ball transforms from world space into this
 * camera's viewport and writes the results into static fields of Ball_Spin_Keno and
 * Ball_Control_Keno, where other scripts can read screen positions without holding camera
 * references. Start tints the Cloth and Banda materials once from GUISettingss.selectColor. Update
 * also recomputes the orthographic size every frame from the aspect ratio plus a scroll-wheel
 * offset.
 */
using UnityEngine;
using System;

[Serializable]
public class Camera_Control_Keno : MonoBehaviour
{
    public Transform SpinBall;
    public Transform Ball0;
    public Transform Ball1;
    public Transform Ball2;
    public Transform Ball3;
    public Transform Ball4;
    public Transform Ball5;
    public Transform Ball6;
    public Transform Ball7;
    public Transform Ball8;
    public Transform Ball9;
    public Transform Ball10;
    public Transform Ball11;
    public Transform Ball12;
    public Transform Ball13;
    public Transform Ball14;
    public Transform Ball15;
    public Material Cloth;
    public Material Banda;
    /// <summary>
    /// Extra orthographic size from the scroll wheel, kept between 0 and 10 and carried across
    /// frames.
    /// </summary>
    float zoomcorr = 0.0F;

    public void Start()
    {
        // Cloth and Banda always get the same colour; selectColor values 0 to 5 each pick one, and
        // any other value leaves both materials unchanged.
        if (GUISettingss.selectColor == 0) { Cloth.SetColor("_Color", new Color(0.11F, 0.31F, 0.82F)); Banda.SetColor("_Color", new Color(0.11F, 0.31F, 0.82F)); }
        if (GUISettingss.selectColor == 1) { Cloth.SetColor("_Color", new Color(0.30F, 0.59F, 0.33F)); Banda.SetColor("_Color", new Color(0.30F, 0.59F, 0.33F)); }
        if (GUISettingss.selectColor == 2) { Cloth.SetColor("_Color", new Color(0.59F, 0.24F, 0.25F)); Banda.SetColor("_Color", new Color(0.59F, 0.24F, 0.25F)); }
        if (GUISettingss.selectColor == 3) { Cloth.SetColor("_Color", new Color(0.66F, 0.66F, 0.23F)); Banda.SetColor("_Color", new Color(0.66F, 0.66F, 0.23F)); }
        if (GUISettingss.selectColor == 4) { Cloth.SetColor("_Color", new Color(0.77F, 0.53F, 0.22F)); Banda.SetColor("_Color", new Color(0.77F, 0.53F, 0.22F)); }
        if (GUISettingss.selectColor == 5) { Cloth.SetColor("_Color", new Color(0.42F, 0.42F, 0.42F)); Banda.SetColor("_Color", new Color(0.42F, 0.42F, 0.42F)); }
    }

    public void Update()
    {
        // Viewport x and y run 0 to 1 across the visible area and z is the distance from the
        // camera; ballposition must hold at least 16 entries, since index 15 is written.
        Ball_Spin_Keno.spinballposition = camera.WorldToViewportPoint(SpinBall.position);
        Ball_Control_Keno.ballposition[0] = camera.WorldToViewportPoint(Ball0.position);
        Ball_Control_Keno.ballposition[1] = camera.WorldToViewportPoint(Ball1.position);
        Ball_Control_Keno.ballposition[2] = camera.WorldToViewportPoint(Ball2.position);
        Ball_Control_Keno.ballposition[3] = camera.WorldToViewportPoint(Ball3.position);
        Ball_Control_Keno.ballposition[4] = camera.WorldToViewportPoint(Ball4.position);
        Ball_Control_Keno.ballposition[5] = camera.WorldToViewportPoint(Ball5.position);
        Ball_Control_Keno.ballposition[6] = camera.WorldToViewportPoint(Ball6.position);
        Ball_Control_Keno.ballposition[7] = camera.WorldToViewportPoint(Ball7.position);
        Ball_Control_Keno.ballposition[8] = camera.WorldToViewportPoint(Ball8.position);
        Ball_Control_Keno.ballposition[9] = camera.WorldToViewportPoint(Ball9.position);
        Ball_Control_Keno.ballposition[10] = camera.WorldToViewportPoint(Ball10.position);
        Ball_Control_Keno.ballposition[11] = camera.WorldToViewportPoint(Ball11.position);
        Ball_Control_Keno.ballposition[12] = camera.WorldToViewportPoint(Ball12.position);
        Ball_Control_Keno.ballposition[13] = camera.WorldToViewportPoint(Ball13.position);
        Ball_Control_Keno.ballposition[14] = camera.WorldToViewportPoint(Ball14.position);
        Ball_Control_Keno.ballposition[15] = camera.WorldToViewportPoint(Ball15.position);
        float z = Input.GetAxis("Mouse ScrollWheel");
        float sz = 9.8F; //zoom
        // Example: aspect 1.25 gives 9.8 + 0.25 × 10 = 12.3, while any aspect of 1.5 or more keeps
        // 9.8.
        if (camera.aspect < 1.5) sz = 9.8F + (1.5F - camera.aspect) * 10.0F; //чтоб на при небольших аспектах ствол не выделялся
        if (z != 0)
        {
            // Scrolling up (positive z) lowers the offset and zooms in; z = 0.1 subtracts 1.
            zoomcorr -= z * 10.0F;
            if (zoomcorr > 10) zoomcorr = 10;
            if (zoomcorr < 0) zoomcorr = 0;
        }
        // The final size therefore stays between sz and sz + 10.
        camera.orthographicSize = sz + zoomcorr;
    }
}
