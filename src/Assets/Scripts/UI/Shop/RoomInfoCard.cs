/*
 * Card showing a room's title, time and price. The setters only store values and the labels are
 * written in OnEnable, so values must be set before the object is enabled or re-enabled to show
 * up.
 */
using UnityEngine;

public class RoomInfoCard : MonoBehaviour
{
  private string title = string.Empty;
  [SerializeField]
  private UILabel TitleLabel;
  [SerializeField]
  private UILabel TimeLabel;
  [SerializeField]
  private UILabel PriceLabel;
  public GameObject BackButtonObject;
  private float time;
  private int cost;

  public string Title
  {
    set
    {
      title = value;
    }
  }

  public float Time
  {
    set
    {
      time = value;
    }
  }

  public int Cost
  {
    set
    {
      cost = value;
    }
  }

  private void OnEnable()
  {
    SetDataToUI();
  }

  private void SetDataToUI()
  {
    TitleLabel.text = title;
    TimeLabel.text = time.ToString();
    PriceLabel.text = cost.ToString();
  }
}
