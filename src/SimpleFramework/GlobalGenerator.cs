/*
 * On Awake, makes sure one GameObject named GameManager exists, creating it with a GameManager
 * component only when none is found by name.
 */
using UnityEngine;
 
 
namespace SimpleFramework
{
    public class GlobalGenerator : MonoBehaviour
    {
        void Awake()
        {
            InitGameMangager();
        }
 
        /// <summary>
        /// 游戏管理器
        /// </summary>
        public void InitGameMangager()
        {
            string name = "GameManager";
            GameObject go = GameObject.Find(name);
            // GameManager marks its object DontDestroyOnLoad, so the object outlives scene loads,
            // and this check stops a later Awake from making a duplicate.
            if (go == null)
            {
                go = new GameObject(name);
                go.name = name;
                go.AddComponent<GameManager>();
            }
        }  
    }   
     
}
