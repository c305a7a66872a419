/*
 * Builds a server request that moves the building with a given id to a numbered position; the
 * injection method sets the session and command, so this happens at creation.
 */
using System.ComponentModel.Design;
using zaltanix.coreserver.calls.buildingservice;
using Zenject;
using zaltanix.coreserver.calls;

namespace Zaltanix.Rings.Calls.Building {

	public class CallRingsMoveBuilding : CallBuildingsBase {

		public string id {
			set {
				AddParameter("id", value);
			}
		}

		public int position {
			set {
				AddParameter("position", value.ToString());
			}
		}

		[Inject]
		public void OnInject() {
			AddParameter("session", serverSettings.session);
			command = "Rings/BuildingService/Move";
		}

        public new class Factory : CallCreator<CallRingsMoveBuilding> {
        }

	}
}
