/*
 * Builds a server request that creates a building from a template id at a numbered position; the
 * session is read when injection runs OnInject.
 */
using System.ComponentModel.Design;
using zaltanix.coreserver.calls.buildingservice;
using Zenject;
using zaltanix.coreserver.calls;

namespace Zaltanix.Rings.Calls.Building {

	public class CallRingsCreateBuilding : CallBuildingsBase {

		public int position {
			set {
				AddParameter("position", value.ToString());
			}
		}

		public string templateId {
			set {
			AddParameter("templateId",value);
			}
		}

		[Inject]
		public void OnInject() {
			AddParameter("session", serverSettings.session);
			command = "Rings/BuildingService/Create";
		}

		public new class Factory : CallCreator<CallRingsCreateBuilding> {
		}

	}
}
