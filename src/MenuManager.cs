/*
 * Menus are addressed by list index: the last MenuManager to wake becomes instance, OpenMenu shows
 * one entry without hiding the others, and CloseAllMenus hides every entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace WelbeVel
{
    public class MenuManager : MonoBehaviour
    {
        [Serializable]
        public class Menu
        {
            public string name;
            public GameObject menu;
        }

        public static MenuManager instance;

        public List<Menu> menus;

        void Awake()
        {
            instance = this;
        }

        public Menu OpenMenu(int index)
        {
            menus[index].menu.SetActive(true);
            return menus[index];
        }

        public void CloseAllMenus()
        {
            foreach (Menu menu in menus)
                menu.menu.SetActive(false);
        }
    }
}
