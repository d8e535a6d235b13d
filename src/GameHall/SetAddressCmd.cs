/*
 * Saves the player's chosen region to the server and, on success, updates the cached hometown
 * text. Execute reads the current province, city and district keys from AddressProxy and takes one
 * of three branches: the district differs from the city, the district equals the city, or
 * otherwise. Each branch builds a four-item request of province, city, an ID or placeholder, and a
 * display name. The name is also passed through AddressProxy.DealString into msg for CallBack.
 * Execute and CallBack share the "set address" key for the mask and the loading indicator.
 */
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;
using PeldaVio.GameHall;
using UnityEngine;
using PeldaVio.Comm;
using PureMVC.Patterns;
using GameHall;

namespace GameHall
{
    public class SetAddressCmd : SimpleCommand
    {
        private string msg = string.Empty;
        private string name = string.Empty;
        public override void Execute(INotification notification)
        {
            AddressProxy aprox = GameFacade.Instance.RetrieveProxy("AddressProxy") as AddressProxy;
            List<string> datas=new List<string>();
            AddressInfo ai = null;
            // Both keys must be non-empty and different, which marks a third-level district.
            if (!string.IsNullOrEmpty(aprox.CurArea) && !string.IsNullOrEmpty(aprox.CurCity) && !(aprox.CurArea).Equals(aprox.CurCity))
            {
                // 说明是第三级城市
                ai= aprox.Citys[aprox.CurCity];

                AddressInfo provinceInfo = aprox.Provinces[aprox.CurProvince];
                AddressInfo cityInfo = aprox.Citys[aprox.CurCity];
                AddressInfo areaInfo = aprox.Area[aprox.CurArea];

                datas.Add(aprox.CurProvince);
                datas.Add(aprox.CurCity);
                // The ID sent is the district's.
                datas.Add(areaInfo.ID.Trim());
                // 需要拼接
                if (provinceInfo.SmallName != string.Empty && provinceInfo.SmallName.Equals(cityInfo.SmallName))
                {
                    this.name = provinceInfo.SmallName + areaInfo.Name;
                }
                else
                {
                    this.name = provinceInfo.SmallName + cityInfo.Name + areaInfo.Name;
                }
                
                datas.Add(name );
            }
            else if(!string.IsNullOrEmpty(aprox.CurArea) && !string.IsNullOrEmpty(aprox.CurCity)&& (aprox.CurArea).Equals(aprox.CurCity))
            {
                // 说明是第二级城市
                ai = aprox.Citys[aprox.CurCity];
                AddressInfo provinceInfo = aprox.Provinces[aprox.CurProvince];
                AddressInfo cityInfo = aprox.Citys[aprox.CurCity];
                
                datas.Add(aprox.CurProvince);
                datas.Add(aprox.CurCity);
                datas.Add(ai.ID.Trim());
                // 需要拼接
                this.name = provinceInfo.SmallName + cityInfo.Name;
                datas.Add(name);
            }
            else
            {
                // 说明是第一级省份
                ai = aprox.Provinces[aprox.CurProvince];
                datas.Add(aprox.CurProvince);
                // A missing city or district is sent as "0", so the request still has four items.
                if(!string.IsNullOrEmpty(aprox.CurCity))
                {
                    datas.Add(aprox.CurCity);
                }
                else
                {
                    datas.Add("0");
                }
                if (!string.IsNullOrEmpty(aprox.CurArea))
                {
                    datas.Add(aprox.CurProvince);
                }
                else
                {
                    datas.Add("0");
                }
                // This branch uses the province's full Name, not its SmallName.
                this.name = aprox.Provinces[aprox.CurProvince].Name;
                datas.Add(name);
            }
            // msg is computed here so that CallBack stores text derived from the same name the
            // request carried.
            this.msg = AddressProxy.DealString(name);
            UIMask.Instance.Lock("set address", 30);
            UILoading.Instance.Show("set address");
            SupportConnect.SendToSupportServer(DataCommand.SetAddress, datas, new SupportConnCallBack(CallBack));
        }

        private void CallBack(char ch,string str)
        {
            UIMask.Instance.UnLock("set address");
            UILoading.Instance.Hide("set address");
            // '1' counts as success. Any other character shows the server's reply string in an
            // alert.
            if (ch.Equals('1'))
            {
                PlayerProxy pProxy = Facade.RetrieveProxy("PlayerProxy") as PlayerProxy;
                Player player = pProxy.MyInfo;
                // HailFrom is changed locally only after the server confirms, and the user info
                // view is then told to refresh.
                player.HailFrom = msg;
                SendNotification("UserInfoMediatorupdate role info");
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), "修改所在地成功"));
                SendNotification("SetAddressMediatorhide");
            }
            else
            {
                // The address view is hidden on failure too, before the error alert is shown.
                SendNotification("SetAddressMediatorhide");
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), str));
            }
        }
    }
}
