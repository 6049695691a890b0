/*
 * Represents one room: ReceviveOrder shows it only when its RoomName matches and sets it as
 * gameCtrl.NowRoom, and InitProps resets its child props, hides the target in one candidate when
 * this is the hidden room, then randomly fills dynamic props.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class RoomItem : MonoBehaviour,IPointerClickHandler
{
    [Header("房间真实名字")]
    public string RoomName;
    [HideInInspector]
    public GameCtrl gameCtrl;
    int ClickCount;
    public void OnPointerClick(PointerEventData eventData)
    {
        this.gameCtrl.ShowClickEffect(eventData.position);
        Messenger.Broadcast<string>("clickProp", "UseStep");
    }

    void Start()
    {
    }

    public void ReceviveOrder(string roomname) {
        if(roomname == this.RoomName) {
            this.gameObject.SetActive(true);
            this.gameCtrl.NowRoom = this;
        } else {
            this.gameObject.SetActive(false);
        }
    }

    public void InitProps(string hiddenRoomName) {
        Debug.Log("藏在这个房间： " + hiddenRoomName);
        List<PropItem> touchablePropItems = new List<PropItem>();//所有物品
        List<PropItem> hiddenPropItems = new List<PropItem>();//可能藏东西的物品
        List<PropItem> dynamicPropItems = new List<PropItem>();//有动态卡池的物品
        for (int i = 0; i < transform.childCount; i++) {
            // Each direct child is expected to carry a PropItem.
            PropItem prop = transform.GetChild(i).GetComponent<PropItem>();
            touchablePropItems.Add(prop);
            prop.RecoverProp();
            // Only propType values 3, 4 and 5 count as hiding spots.
            if((int)prop.propType > 2 && (int)prop.propType < 6) {
                hiddenPropItems.Add(prop);
            }
            if((int)prop.propType == 0) {
                dynamicPropItems.Add(prop);
            }
        }
        //决定藏在谁身上
        if(hiddenRoomName == this.RoomName) {
            hiddenPropItems[UnityEngine.Random.Range(0, hiddenPropItems.Count)].IsHiddenHere = true;
        }
        for (int i = 0; i < touchablePropItems.Count; i++) {
            touchablePropItems[i].InitProp(this.RoomName == hiddenRoomName);
        }
        //动态卡池
        for (int i = 0; i < dynamicPropItems.Count; i++) {
            // Values above 6.5 on 0–10 give each dynamic prop about a 35% chance.
            if (UnityEngine.Random.Range(0.0f, 10.0f) > 6.5f) {
                // One index picks both room and prop, keeping the two pools paired.
                int idx = UnityEngine.Random.Range(0, gameCtrl.DmcProps.Count);
                dynamicPropItems[i].InitDynamicProp(gameCtrl.DmcRooms[idx], gameCtrl.DmcProps[idx], gameCtrl.PropsMem);
            }
        }
    }
}
