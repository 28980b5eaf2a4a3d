/*
 * Declares an empty store menu that adds nothing to Menu.
 */
using Lorrorio.GMF.Flow;
using UnityEngine;
using UnityEngine.UI;

public class MenuStore : Menu {

}
