/*
 * Ghost chat entry whose content is a set of GhoastCharUpdator children; UpdateContent ignores the
 * name and message and rerolls every child instead.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alriria {
    public class GhoastMessageBoxController : BaseChatMessageController {


        private GhoastCharUpdator[] ghoastCharUpdatorList;


        protected override void Awake() {
            base.Awake();

            ghoastCharUpdatorList = GetComponentsInChildren<GhoastCharUpdator>();
        }

        public override void UpdateContent( string name = null, string message = null ) {

            foreach( var c in ghoastCharUpdatorList ) {
                c.UpdateContent();
            }

        }

    } // class GhoastMessageBoxController
} // namespace
