/*
 * Contract for a check that decides whether a tutorial may be enabled.
 */
using UnityEngine;

namespace Zaltanix.Controllers.Tutorial
{
    public interface ITutorialCondition
    {
        bool CanEnableTutorial();
    }
}
