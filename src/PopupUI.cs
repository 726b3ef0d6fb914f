/*
 * Shows a popup with a chapter title, an item name and a sprite loaded from Resources, either for
 * one entry or for a list shown one at a time. SetDataNew fills the view and advances m_num, so
 * each button click hides the popup and, while list entries remain, shows the next one with the
 * unlock sound.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class PopupUI : MonoBehaviour
{
    [SerializeField] Text m_title;//章节标题
    [SerializeField] Text m_name;//武器名称
    [SerializeField] Button m_button;//弹出窗按钮
    [SerializeField] Image m_icon;//武器图
    List<popupData> m_data;
    int m_num;
    private void Awake()
    {
        m_button.onClick.AddListener(OnClick);
    }
    public void SetData(popupData data)
    {
        // Clearing the list makes OnClick just close the popup after this single entry.
        m_data = null;
        m_num = 0;
        SetDataNew(data);
    }
    public void SetData(List<popupData> data)
    {
        m_data = data;
        m_num = 0;
        SetDataNew(data[m_num]);
        UIManager.Instance.PlaySoundEffect("Unlock_Item", 0, true);
    }
    public void SetDataNew(popupData data)
    {
        m_title.text = data.m_str;//章节标题
        m_name.text = data.m_name;//武器名称
        Sprite dam = Resources.Load(data.m_path, typeof(Sprite)) as Sprite;//武器图片
        m_icon.overrideSprite = dam;
        m_icon.rectTransform.sizeDelta = new Vector2(dam.texture.width, dam.texture.height);
        m_num++;
    }
    void OnClick()
    {
        gameObject.SetActive(false);
        if (m_data != null && m_num< m_data.Count)
        {
            SetDataNew(m_data[m_num]);
            UIManager.Instance.PlaySoundEffect("Unlock_Item", 0, true);
            gameObject.SetActive(true);
        }
    }
}
