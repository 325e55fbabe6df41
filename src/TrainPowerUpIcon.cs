/*
 * Power-up button for the train: using it asks GameLogic to run the train power-up, and showing or
 * hiding it also toggles the detail texture.
 */
using UnityEngine;

public class TrainPowerUpIcon : PowerUpIcon
{
    public GUITexture m_TrainPowerupIconDetail;

    public override void Use()
    {
        m_GameLogic.UseTrainPowerUp();
    }

    public void SetTrainPowerupIconDetail(Texture2D tex)
    {
        m_TrainPowerupIconDetail.texture = tex;
    }

    public override void ShowMe(bool b)
    {
        base.ShowMe(b);

        m_TrainPowerupIconDetail.enabled = b;
    }
}
