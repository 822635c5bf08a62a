/*
 * Fills a UI Text from the text table and scales its font by the entry's fontScale. Awake records
 * the text's base font size. Start picks an id from textIdArray only if no text was set earlier
 * through SetText.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITextTableText : MonoBehaviour
{
    public Text text;
    public int[] textIdArray;
    public bool random;
    public int textId { get; private set; }
    public int fontSize { get; private set; }

    bool _initString;

    void Awake()
    {
        Init();
    }

    void Start()
    {
        if (_initString == false)
        {
            SetTextArray();
        }
    }

    void Update()
    {

    }

    public void SetText()
    {
        // Ids missing from the table leave the text and font unchanged.
        if (Main.I.textTable.list.dic.ContainsKey(textId) == true)
        {
            Init();
            text.text = Main.I.textTable.list.dic[textId].text;
            // Scales from the base size captured before any text was applied, e.g. 30 * 1.2 gives
            // 36.
            text.fontSize = (int)(fontSize * Main.I.textTable.list.dic[textId].fontScale);
            _initString = true;
        }
    }

    public void SetText(int text_id)
    {
        textId = text_id;
        SetText();
    }

    public void SetTextArray()
    {
        // When textIdArray is empty, the current textId is used as is.
        if (textIdArray.Length > 0)
        {
            int index;

            if (random == true)
            {
                index = Random.Range(0, textIdArray.Length);
            }
            else
            {
                // The counter is static, so successive instances take the array's ids in turn.
                index = GetCount() % textIdArray.Length;
            }

            textId = textIdArray[index];
        }
        SetText();
    }

    public void Init()
    {
        // Once a text is applied the font is scaled, so the captured size is kept.
        if (text == null || _initString == true)
        {
            return;
        }

        fontSize = text.fontSize;
    }

    static int _number = 0;

    static int GetCount()
    {
        return _number++;
    }
}
