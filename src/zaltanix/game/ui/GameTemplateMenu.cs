/*
 * A MonoBehaviour whose OnGUI callback is empty, so it draws nothing on each GUI pass.
 */
using zaltanix.gameeditor;
using UnityEngine;
using Zenject;
using zaltanix.coreserver.calls;
using zaltanix.game;
using zaltanix.core.model.character;
using zaltanix.corebase;
using Zaltanix.Game;
using Zaltanix.Core.Game.Base.Warehouses;

namespace zaltanix.game.ui {
	public class GameTemplateMenu : MonoBehaviour {
        void OnGUI() {

        }
    }
}
