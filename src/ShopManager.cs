/*
 * Sells and equips eight skins split into two groups of four, storing owned and in-use flags as
 * comma-separated strings in PlayerPrefs. Buying spends the shared Money key, while an unowned
 * item can instead be requested through an ad, which haveSkinByGGHandler grants. Every change
 * rewrites the flag strings and then calls UpdateGoodsItem to redraw the item buttons. It also
 * calls updateCarSkin to put each group's in-use texture on its material.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour {

    public GameObject mainPanel;
    public GameObject[] items;
    /// <summary>
    /// Prices by item index. items[i], both flag lists and these prices share one index: 0–3 for
    /// the kcMaterial group and 4–7 for the ccMaterial group. Items 0 and 4 cost nothing.
    /// </summary>
    int[] skinMoney = {0,2000,3000,5000,0,2000,3000,5000 };
    private string skinIsHaveGoodsMoney = "skinIsHaveGoodsMoney";
    private string skinIsUseGoods = "skinIsUseGoods";
    public Material kcMaterial;
    public Material ccMaterial;
    public Texture[] kacheTextures;
    public Texture[] chacheTextures;
    // Use this for initialization
    void Awake () {

        // Both keys hold eight comma-separated "true"/"false" flags. The default owns and uses
        // items 0 and 4, one per group.
        if (!PlayerPrefs.HasKey(skinIsHaveGoodsMoney))
        {
            PlayerPrefs.SetString(skinIsHaveGoodsMoney, "true,false,false,false,true,false,false,false");
        }
        if (!PlayerPrefs.HasKey(skinIsUseGoods))
        {
            PlayerPrefs.SetString(skinIsUseGoods, "true,false,false,false,true,false,false,false");
        }
        UpdateGoodsItem();
        updateCarSkin();
    }
    void OnEnable()
    {
        UpdateGoodsItem();
        updateCarSkin();
    }
    public void buySkinByMoney(int id)
    {
        print(PlayerPrefs.GetInt(AdsManager.Money));
        // A purchase deducts the price and sets only the owned flag; equipping is left to
        // useSkinOrByGG.
        if (PlayerPrefs.GetInt(AdsManager.Money)>= skinMoney[id])
        {
            AdsManager.Toast("购买成功!");
             PlayerPrefs.SetInt(AdsManager.Money, PlayerPrefs.GetInt(AdsManager.Money)- skinMoney[id]);

            string haveIsStr = PlayerPrefs.GetString(skinIsHaveGoodsMoney);

            string[] skinFlags = haveIsStr.Split(',');
            skinFlags[id] = "true";

            PlayerPrefs.SetString(skinIsHaveGoodsMoney, string.Join(",", skinFlags));
            PlayerPrefs.Save();
            print("购买成功!");
        }else
        {
            AdsManager.Toast("金钱不足,购买失败!");
            print("金钱不足,购买失败!");
        }

        UpdateGoodsItem();
    }

    public void haveSkinByGGHandler(string ID)
    {
        // Grants the item for free by setting its owned flag. int.Parse throws on a non-numeric ID
        // before anything is saved.
        int GoodId = int.Parse(ID);
        string haveIsStr = PlayerPrefs.GetString(skinIsHaveGoodsMoney);

        string[] skinFlags = haveIsStr.Split(',');
        skinFlags[GoodId] = "true";

        PlayerPrefs.SetString(skinIsHaveGoodsMoney, string.Join(",", skinFlags));
        PlayerPrefs.Save();
        UpdateGoodsItem();
        AdsManager.Toast("已成功获得奖励!");
    }
    public void useSkinOrByGG(int i)
    {
        string haveIsStr = PlayerPrefs.GetString(skinIsHaveGoodsMoney);
        string useIsStr = PlayerPrefs.GetString(skinIsUseGoods);

        // Owned items get equipped. Unowned ones request a skin ad with the index instead.
        if (haveIsStr.Split(',')[i].Equals("true"))
        {
            string KC = string.Empty ;
            string CC = string.Empty ;
            for (int j = 0; j < items.Length; j++)
            {
                if (j < 4)
                {
                    // Each half is rebuilt with a trailing comma. With exactly one "true" and
                    // three "false" it is 23 characters long, so Remove(22) cuts just that comma:
                    // "true,false,false,false," becomes "true,false,false,false".
                    KC += useIsStr.Split(',')[j] + ",";
                }
                else
                {
                    CC += useIsStr.Split(',')[j] + ",";
                }
            }
            KC = KC.Remove(22);
            CC = CC.Remove(22);

            // Only the clicked item's half is rewritten, using index i - 4 for the second half, so
            // the other group's choice is kept.
            if (i < 4)
            {
                KC = useSkinButtonMethod(KC, i);
            }
            else
            {
                CC = useSkinButtonMethod(CC, i - 4);
            }
            PlayerPrefs.SetString(skinIsUseGoods, KC + "," + CC);
            PlayerPrefs.Save();
        }
        else
        {
            AdsManager._instance.InterstitialPlaySkin(i);
            AdsManager.Toast("点击广告免费获得此奖励");
        }

        UpdateGoodsItem();
        updateCarSkin();
    }
    void updateCarSkin(){
        string useIsStr = PlayerPrefs.GetString(skinIsUseGoods);


        string[] skinFlags = useIsStr.Split(',');
        // Each "true" flag sets its group's material texture. If a group held more than one, the
        // later index wins.
        for (int i = 0; i < skinFlags.Length; i++)
        {
            if (i < 4)
            {
                if (skinFlags[i].Equals("true"))
                {
                    kcMaterial.mainTexture = kacheTextures[i];
                }
            }
            else
            {
                if (skinFlags[i].Equals("true"))
                {
                    ccMaterial.mainTexture = chacheTextures[i - 4];
                }
            }
        }
    }

    string useSkinButtonMethod(string str,int id)
    {
        // Marks position id true and every other position false, so one item per group is in use.
        string[] skinFlags = str.Split(',');
        for (int i = 0; i < skinFlags.Length; i++)
        {
            if (id == i)
            {
                skinFlags[i] = "true";
            }
            else
            {
                skinFlags[i] = "false";
            }
        }
        return string.Join(",", skinFlags);
    }
    void UpdateGoodsItem()
    {
        string haveIsStr = PlayerPrefs.GetString(skinIsHaveGoodsMoney);
        string useIsStr = PlayerPrefs.GetString(skinIsUseGoods);

       // First pass: owned items hide their price tag, disable the buy button and switch the use
       // sprite. Items 3 and 7 start with their use object hidden.
       for (int i=0;i< items.Length;i++){

            Transform priceTag = items[i].transform.Find("Image");
            priceTag.Find("Text").GetComponent<Text>().text = skinMoney[i].ToString();
            if (haveIsStr.Split(',')[i].Equals("true"))
            {
                priceTag.gameObject.SetActive(false);
                items[i].transform.Find("Button").GetComponent<Button>().enabled = false;
                items[i].transform.Find("use").GetComponent<Image>().sprite = Resources.Load<Sprite>("shop/3dbs_sc5");
            }
            if (i == 3 || i == 7) {
                items[i].transform.Find("use").gameObject.SetActive(false);
            }
        }
        for (int i=0;i< items.Length;i++)
        {
            // Second pass sets the use button. An in-use item is disabled and keeps any hidden
            // state from the first pass, so a used item 3 or 7 stays hidden. An owned but unused
            // item is shown and enabled. An unowned item appears as an ad button only under ggType
            // 3, except items 3 and 7.
            if (useIsStr.Split(',')[i].Equals("true"))
            {
                items[i].transform.Find("use").GetComponent<Button>().enabled = false;
                items[i].transform.Find("use").GetComponent<Image>().sprite = Resources.Load<Sprite>("shop/3dbs_sc3");
            }
            else if (haveIsStr.Split(',')[i].Equals("true"))
            {
                items[i].transform.Find("use").gameObject.SetActive(true);
                items[i].transform.Find("use").GetComponent<Button>().enabled = true;
                items[i].transform.Find("use").GetComponent<Image>().sprite = Resources.Load<Sprite>("shop/3dbs_sc5");
            }
            else
            {
                if (AdsManager.ggType ==3)
                {
                    items[i].transform.Find("use").gameObject.SetActive(true);
                    if (i == 3 || i == 7)
                    {
                        items[i].transform.Find("use").gameObject.SetActive(false);
                    }
                    
                    items[i].transform.Find("use").GetComponent<Button>().enabled = true;
                    items[i].transform.Find("use").GetComponent<Image>().sprite = Resources.Load<Sprite>("shop/3dbs_sc4");
                }
                else
                {
                    items[i].transform.Find("use").gameObject.SetActive(false);
                }
                
            }
        }
    }
    public void closeShopPanel()
    {
        // Plays the button sound, then swaps this panel for mainPanel.
        mainMenu.instence.showButtonSound();
        this.gameObject.SetActive(false);
        mainPanel.SetActive(true);
    }
}
