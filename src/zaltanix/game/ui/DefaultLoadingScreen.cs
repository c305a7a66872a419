/*
 * A LoadingScreen subclass that adds nothing to its base.
 */
using zaltanix.corebase;
using UnityEngine;

namespace zaltanix.game.ui {
    public class DefaultLoadingScreen : LoadingScreen {
    }
}
