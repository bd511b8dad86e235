// The Account group's scenes: AccountManager (its panels, chosen by the string the previous scene passes), UserHome
// (six tabs, the avatar picker) and SignIn, the list-cell prefabs their adapters load, and the newcomer guide over Main.
// Panels sit hidden beside each other, as in the editor; the tab toggles call their UserHomeCtr handlers, as the scene
// wires them. Buttons the editor wires are played with `send`.
using System;
using MisaFen.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static partial class Scenes
    {
        static partial void Account()
        {
            // The QR scan's complete-your-info prompt carries its buttons' CompleteInfoAlert, which sends to "QRCodeManager".
            Prefab("Prefabs/CompleteInfoAlert", typeof(CompleteInfoAlert));
            Engine.Scenes["AccountManager"] = () =>
            {
                var ctr = Canvas(typeof(AccountManagerCtr)).GetComponentInChildren<AccountManagerCtr>();
                var login = Panel<LoginOtherAccount>(ctr.mLoginOtherAccount);
                var complete = Panel<CompleteAccountInfo>(ctr.mCompleteAccountInfo);
                Panel<ModifyPassword>(ctr.mModifyPassword);
                var select = Panel<LoginedSelectCtr>(ctr.mLoginedSelect);
                var forget = Panel<ForgetPwdCtr>(Child(ctr.gameObject, "ForgetPwd"));
                var forgetLogin = Panel<ForgetLoginCtr>(Child(ctr.gameObject, "mForgetPwdModify"));
                login.mCompletePanle = Replace(login.mCompletePanle, complete.gameObject);
                login.mCompleteAccount = Replace(login.mCompleteAccount, complete.mAccount);
                login.mCompleteTitle = Replace(login.mCompleteTitle, complete.mTitle);
                login.ForgetPwd = Replace(login.ForgetPwd, forget.gameObject);
                select.mRegistNewAccount = Replace(select.mRegistNewAccount, complete.gameObject);
                select.mLoginedAccount = Replace(select.mLoginedAccount, login.gameObject);
                forget.mForgetPwdModify = Replace(forget.mForgetPwdModify, forgetLogin.gameObject);
                forget.mLoginOtherAccount = Replace(forget.mLoginOtherAccount, login.gameObject);
                forget.mHintAccount = Replace(forget.mHintAccount, Child(forgetLogin.gameObject, "mHintAccount", typeof(Text)).GetComponent<Text>());
                forgetLogin.mForgetPwd = Replace(forgetLogin.mForgetPwd, forget.gameObject);
            };
            Engine.Scenes["UserHome"] = () =>
            {
                GameObject canvas = Canvas(typeof(UserHomeCtr));
                var ctr = canvas.GetComponentInChildren<UserHomeCtr>();
                ctr.mMainCanvas = Replace(ctr.mMainCanvas, canvas);
                Size(Panel<UserToyCtrl>(ctr.mUserToyPn).hScroller, 1000, 300);
                Panel<MovieHisCtrl>(ctr.mMovieHisPn);
                Panel<PlayingMovieHisCtrl>(ctr.mPlayingMovieHisPn);
                Panel<GameHisCtrl>(ctr.mGameHisPn);
                Panel<OrderManageCtrl>(ctr.mOrderManagerPn);
                Panel<UserInfoCtrl>(ctr.mUserInfoPn);
                Panel<AccountInfoCtr>(ctr.mAccountInfo);
                Size(Panel<HeadScrollCtr>(ctr.mHeadScrollList).mScrollView, 800, 120);
                var tabs = ctr.gameObject.AddComponent<ToggleGroup>();
                Tab(tabs, ctr.mMyToy, ctr.ShowUserToy);
                Tab(tabs, ctr.mAnimHis, ctr.ShowMovieHis);
                Tab(tabs, ctr.mGamePlayHis, ctr.ShowPlayingMovieHis);
                Tab(tabs, ctr.mGameHis, ctr.ShowGameHis);
                Tab(tabs, ctr.mUserInfo, ctr.ShowUserInfo);
                Tab(tabs, ctr.mOrderManager, ctr.ShowOrderManager);
                Prefab("Prefabs/HeadItem", typeof(AvatarsItem));
                Prefab("Prefabs/ENTCommonItem", typeof(ENTCommonItem));
            };
            Engine.Scenes["SignIn"] = () =>
            {
                GameObject canvas = Canvas(typeof(SignInCtr));
                var ctr = canvas.GetComponentInChildren<SignInCtr>();
                ctr.mMainCanvas = Replace(ctr.mMainCanvas, canvas);
                Size(ctr.signScroller, 800, 600);
                ctr.signScroller._direction = Scroller.Arrangement.Vertical;
                ctr.signScroller.perLineItemCount = 7;
                Prefab("Prefabs/SignInItem", typeof(SignItem));
            };
            // The newcomer guide lies over the Main scene; its pointer prefab spins and pulses.
            if (Engine.Scenes.TryGetValue("Main", out Action main))
                Engine.Scenes["Main"] = () =>
                {
                    main();
                    Child(UnityEngine.Object.FindObjectOfType<CanvasScaler>().gameObject, "GuideCtrl", typeof(GuideCtrl));
                    Prefab("Prefabs/GuideAnimation", typeof(GuideAnimationCtrl));
                };

            // A hidden panel carrying its controller; the controller wakes when the code shows the panel.
            static T Panel<T>(GameObject panel) where T : Component
            {
                panel.SetActive(false);
                return panel.AddComponent<T>();
            }

            // Points an editor-wired field at the scene's real object, dropping the placeholder made for it.
            static T Replace<T>(T placeholder, T real) where T : UnityEngine.Object
            {
                GameObject old = placeholder is Component c ? c.gameObject : placeholder as GameObject;
                if (old != null)
                    UnityEngine.Object.DestroyImmediate(old);
                return real;
            }

            static void Size(Scroller scroller, float width, float height)
            {
                scroller.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
            }

            static void Tab(ToggleGroup group, Toggle toggle, Action show)
            {
                toggle.group = group;
                toggle.onValueChanged.AddListener(on => show());
            }

        }
    }
}
