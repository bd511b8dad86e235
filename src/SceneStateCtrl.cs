/*
 * Keeps one static back stack that mixes scenes and in-scene views. SceneData holds a scene name
 * and the bean passed when opening it. ViewData holds show and destroy callbacks. Show methods
 * push a scene entry and load that scene, ShowView pushes a view and calls its callback, and Back
 * pops the top entry and restores whatever lies below it.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using AssemblyCSharp;

public class SceneStateCtrl
{
    /// <summary>
    /// The bean is what getCurrentSceneData returns later, and the name is what Back reloads when
    /// this entry becomes the top again.
    /// </summary>
    public class SceneData
    {
        public object mDataBean;
        public string mScenceName;
		public SceneData(object dataBean,string scenceName)
        {
            mDataBean = dataBean;
            mScenceName = scenceName;
        }
    }
    /// <summary>
    /// When this entry becomes the top again, Back re-displays it through ShowView. When Back pops
    /// it, DoDestroy runs if it is set.
    /// </summary>
    public class ViewData
    {
        public string mViewName;
        public Action<object> ShowView;
        public Action DoDestroy;
        public ViewData(string viewName, Action<object> showView, Action doDestroy)
        {
            mViewName = viewName;
            this.ShowView = showView;
            this.DoDestroy = doDestroy;
        }
    }

    enum SceneState
    {
        UnknownState,
        MainState,
        MovieListState,
        MoviePlayState,
        GameListState,
        GamePlayState,
        ToyListState,
        UserHomeState,
        SignInPage,
        ENTZone,
        ExitState,
        BattleState
    };

    private static SceneStateCtrl _instance;
    static Stack _stack;
    private SceneState currentState;

    /// <summary>
    /// The instance and the static stack are created together on first access, and a Main entry
    /// with no bean is pushed. The stack therefore starts non-empty, and Back from the first scene
    /// opened returns to Main.
    /// </summary>
    public static SceneStateCtrl instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SceneStateCtrl();
                _stack = new Stack();
                
                SceneData data = new SceneData(null, "Main");
                _stack.Push(data);
            }

            return _instance;
        }
    }

    void GotoState(SceneState state)
    {
        currentState = state;
    }

    /// <summary>
    /// Pushes another Main entry instead of unwinding, so Back from here returns to the scene that
    /// was open before.
    /// </summary>
    public void ShowMain(object bean)
    {
        SceneManager.LoadScene("Main");

        var data = new SceneData(bean, "Main");
        _stack.Push(data);
    }
    /// <summary>
    /// closing Scene.
    /// </summary>
    public void PopToMain()
    {
        // Pops until one entry is left, then loads Main. With five entries it pops at i = 5, 4, 3
        // and 2 and loads at i = 1. Popped views get no DoDestroy call, and an empty stack loads
        // nothing.
        for(int i = _stack.Count;i>0;i--)
        {
            if (i==1)
            {
                SceneManager.LoadScene("Main");
                break;
            }
            _stack.Pop();
        }
    }

    /// <summary>
    /// Records the main state and sets app-wide options: a 60 fps target, a screen that never
    /// sleeps, and running while unfocused.
    /// </summary>
    public void LaunchDidFinish(object bean)
    {
        GotoState(SceneState.MainState);
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.runInBackground = true;
    }


    public void ShowSignInPage(object bean)
    {
        GotoState(SceneState.SignInPage);

        // SceneManager.LoadScene finishes in the next frame, so pushing before or after it within
        // one method gives the same stack when the new scene starts.
        SceneManager.LoadScene("SignIn");

        var data = new SceneData(bean, "SignIn");
        _stack.Push(data);
    }

    public void ShowMoviePage(object bean)
    {

		SceneManager.LoadScene("Movie");

        var data = new SceneData(bean, "Movie");
        GotoState(SceneState.MoviePlayState);
        _stack.Push(data);
    }

    public void ShowUserHomePage(object bean)
    {
		GotoState (SceneState.UserHomeState);

        var data = new SceneData(bean, "UserHome");
        _stack.Push(data);

		SceneManager.LoadScene("UserHome");
    }

    public void Exit()
    {
        GotoState(SceneState.ExitState);
        Application.Quit();
    }

    public void ShowENTZone(object bean = null)
    {
        GotoState(SceneState.ENTZone);
		var data = new SceneData(bean, "ENTZone");
		_stack.Push(data);
		SceneManager.LoadScene("ENTZone");
    }

	public void ShowAccountManagerScene(object bean){
		var data = new SceneData(bean, "AccountManager");
		_stack.Push(data);
		SceneManager.LoadScene("AccountManager");
	}

    public void ShowPlayMovie(object bean)
    {
        var data = new SceneData(bean, "Movie");
        _stack.Push(data);

        SceneManager.LoadScene("Movie");
    }

    public void ShowLogin(object bean)
    {
        var data = new SceneData(bean, "Login");
        _stack.Push(data);

        SceneManager.LoadScene("Login");
    }

	public void ShowH5Game(object bean)
	{
		var data = new SceneData(bean, "H5Game");
		_stack.Push(data);

		SceneManager.LoadScene("H5Game");
	}

    public void ShowBuyToy(object bean)
    {
        var data = new SceneData(bean, "BuyToy");
        _stack.Push(data);

        SceneManager.LoadScene("BuyToy");
    }

    public void ShowBattleScene(object bean)
    {
        GotoState(SceneState.BattleState);

        var data = new SceneData(bean, "Battle");
        _stack.Push(data);

        SceneManager.LoadScene("Battle");
    }

    public void ShowScanScene(object bean = null)
    {
        var data = new SceneData(bean, "QRScanScene");
        _stack.Push(data);

        SceneManager.LoadScene("QRScanScene");
    }

    public void ShowProductDetail(object bean)
    {
        var data = new SceneData(bean, "ProductDetail");
        _stack.Push(data);

        SceneManager.LoadScene("ProductDetail");
    }

    public void ShowOrderManager(object bean)
    {
        var data = new SceneData(bean, "OrderManager");
        _stack.Push(data);

        SceneManager.LoadScene("OrderManager");
    }

    public void ShowQRPCodeScene(object bean)
    {
        var data = new SceneData(bean, "QRPCodeH5");
        _stack.Push(data);

        SceneManager.LoadScene("QRPCodeH5");
    }

    public void ShowView(Action<object> ShowView, object data = null, Action DoDestroy = null, string name = "")
    {
        if (ShowView == null)
        {
            return;
        }
        // If the top entry already holds the same delegate (same method and target), the call is
        // ignored, so repeated taps don't stack duplicates. The stack must be non-empty here for
        // Peek.
        var oldView = _stack.Peek();
        if (oldView is ViewData)
        {
            var oView = (ViewData)oldView;
            if (oView.ShowView == ShowView)
            {
                return;
            }
        }
        var viewData = new ViewData(name, ShowView, DoDestroy);
        _stack.Push(viewData);
        ShowView(data);
    }

    /// <summary>
    /// Steps back one entry, and the bottom entry is never popped. With [Main, ViewA, ViewB] it destroys
    /// ViewB and re-shows ViewA. With [Main, ViewA, SceneX] it pops SceneX, drops ViewA and reloads
    /// Main.
    /// </summary>
    public void Back(object data = null)
    {
        if (_stack.Count <= 1)
        {
            return;
        }
        var target = _stack.Pop();
        if (target is ViewData)
        {
            var viewData = (ViewData)target;
            if (viewData.DoDestroy != null)
            {
                viewData.DoDestroy();
            }
        }
        else
        {
            //清除视图数据,因为不需要回退了
            CleanViews();
        }
        if (_stack.Count <= 0)
        {
            return;
        }
        target = _stack.Peek();
        if (target == null)
        {
            return;
        }
        // The revealed view is re-shown with Back's own data argument, not with the data it was
        // first shown with.
        if (target is ViewData)
        {
            var viewData = (ViewData)target;
            if (viewData.ShowView != null)
            {
                viewData.ShowView(data);
            }
        }
        else if (target is SceneData)
        {
            var sceneData = (SceneData)target;
			SceneManager.LoadScene(sceneData.mScenceName);
            MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/button001"));
        }      
    }

    /// <summary>
    /// Pops null and view entries from the top until a scene entry or an empty stack is reached.
    /// Scene entries are never removed here.
    /// </summary>
    void CleanViews()
    {
        while (_stack.Count > 0)
        {
            var data = _stack.Peek();
            if (data == null)
            {
                _stack.Pop();
                continue;
            }
            if (data is ViewData)
            {
                _stack.Pop();
            }
            else
            {
                break;
            }
        }
    }

	/// <summary>
	/// The top entry must be a SceneData for the cast to succeed. The bean is null for the seeded
	/// Main entry or for a scene opened with no bean.
	/// </summary>
	public System.Object getCurrentSceneData(){
        SceneData targetScene = (SceneData)_stack.Peek();
		return targetScene.mDataBean;
	}
}
