/*
 * Owns every settings page found under its GameObject and forwards the content input callbacks to
 * whichever page is current. Initialize must run first: it wires the callbacks, initializes each
 * page and leaves input off. Open swaps the visible page by type. SetEnable turns input on or off
 * and starts or finishes operation on the current page. Cancel applies the page's values, saves
 * them, disables input and hands control back to the manager.
 */
using Cymemex.Framework;
using System.Linq;
using UnityEngine;

namespace Alriria
{
    public class ConfigContentController : MonoBehaviour
    {
        public BaseConfigContent CurrentContent { get; private set; }

        private ConfigContentInputController input;
        private IConfigContent iManagerInterface;

        private BaseConfigContent[] contents;

        public void Initialize(IConfigContent i_manager_interface)
        {
            iManagerInterface = i_manager_interface;
            input = GetComponent<ConfigContentInputController>();
            input.Initialize();

            input.SetCallBack(OnUpEvent, OnDownEvent, OnLeftEvent, OnRightEvent, OnCancel, StopTyping);

            contents = GetComponentsInChildren<BaseConfigContent>();
            foreach (var content in contents)
            {
                content.Initialize();
            }

            input.SetEnable(false);
        }

        public void Open(BaseConfigContent.CONTENT_TYPE type)
        {
            if (CurrentContent != null)
            {
                CurrentContent.Close();
            }

            // FirstOrDefault returns null when no child page has this type, and the next line then
            // throws. When types repeat, the first page found wins.
            CurrentContent = contents.FirstOrDefault(x => x.Type == type);
            CurrentContent.Open();
        }

        public void SetEnable(bool value)
        {
            input.SetEnable(value);
            if (value)
            {
                CurrentContent.StartOperation();
            }
            else
            {
                CurrentContent.FinishOperation();
            }
        }

        public void OnUpEvent()
        {
            CurrentContent.OnUpEvent();
        }
        public void OnDownEvent()
        {
            CurrentContent.OnDownEvent();
        }
        public void OnLeftEvent()
        {
            CurrentContent.OnLeftEvent();
        }
        public void OnRightEvent()
        {
            CurrentContent.OnRightEvent();
        }

        public void StopTyping()
        {
            CurrentContent.StopTyping();
        }

        public void OnCancel()
        {
            // Order matters here: the page's values are written into the settings before
            // SaveSysData persists them.
            CurrentContent.Reflection();
            Core.I.SaveSysData(false);
            SetEnable(false);
            iManagerInterface.EnableConfigMenu();
        }

    }
}
