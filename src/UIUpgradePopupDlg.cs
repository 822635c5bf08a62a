using UnityEngine;
using UnityEngine.UI;

public class UIUpgradePopupDlg : UIDialogBase
{
    public GameObject[] equipIconPrefab;
    public GameObject iconSlot;
    public Text upgradeText;

    private GameObject _icon;

    // Use this for initialization
    void Start()
    {

    }

    protected override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// Each call with enable_ true puts a new icon instance under iconSlot in place of the last one.
    /// </summary>
    public void Enable(bool enable_, EquipType equip_type, int equip_id, int equip_level)
    {
        base.Enable(enable_);

        if (enable == true)
        {
            // The prefab index is the EquipType value minus one, so equipIconPrefab must follow
            // EquipType order starting from value 1.
            Destroy(_icon);
            var obj = GameObject.Instantiate<GameObject>(equipIconPrefab[(int)equip_type - 1]);//레별업 아이콘
            _icon = obj;
            RectTransform col = obj.GetComponent<RectTransform>();

            col.SetParent(iconSlot.transform);
            // Zeroing the position and setting unit scale after parenting places the icon at the
            // slot origin at its normal size.
            col.anchoredPosition3D = Vector3.zero;
            col.localScale = Vector3.one;

            obj.GetComponent<SingleImage>().SetImage(equip_level);

            var equip_table = Main.I.equipTable.list.dic[equip_id];
            upgradeText.text = Main.I.textTable.list.dic[equip_table.nameId].text + " <color=#00FF00>Lv." + equip_level + "</color>";
        }
    }
}
