using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace Talritix.Onyx5.UICommon {
	/// <summary>
	/// Extends menu and toolbar items for concrete command handling. Each
	/// control instance is associated with a commandName. The hosting form, or
    /// other container, is the sole subscriber to the Command event and
    /// it does the handling based on the commandName. This retains all command
    /// logic within the hosting class and need not be pushed down towards the
    /// controls.
	/// 
	/// Extenders are added automatically within VS to a standalone instance of
    /// CommandProvider. Once the extenders are added, the sole CommandProvider
    /// is notified of these control additions. This is important in because
    /// ApplyResources must be run on one of these instances.
    /// 
    /// SetXxx will not work if called before the InitializeComponent call is
    /// made.
	/// </summary>
    [ProvideProperty("CommandName", typeof(ToolStripItem))]
	[ProvideProperty("TextKey", typeof(ToolStripItem))]
	[ProvideProperty("MenuIconKey", typeof(ToolStripMenuItem))]
	[ProvideProperty("ButtonIconKey", typeof(ToolStripButton))]
	[ProvideProperty("ButtonTipKey", typeof(ToolStripButton))]
    [ToolboxItemFilter("System.Windows.Forms")]
	public sealed class CommandProvider : Component, IExtenderProvider {
		class CtlInfo {
			public string commandName;
			public string textKey;
			public string menuIconKey;
			public string buttonIconKey;
			public string buttonTipKey;
			public bool eventsWired=false;
		}
		Dictionary<object,CtlInfo> map;
		public CommandProvider() {
			map=new Dictionary<object,CtlInfo>();
		}
		#region IExtenderProvider Members
		/// <summary>
		/// Only ToolStripItems get the extender properties; the provider casts to ToolStripItem
		/// when wiring Click, so nothing else may reach FindOrMakeInfo.
		/// </summary>
		public bool CanExtend(object extendee) {
			return extendee is ToolStripItem;
		}
		#endregion
		#region VS Property Set/Getters Start
		public string GetCommandName(object ctl) {
			return
				map.ContainsKey(ctl)
				?	map[ctl].commandName
				:	null;
		}
		public void SetCommandName(object ctl, string commandName) {
			// Null or empty values are ignored instead of clearing an entry, so an item never
			// leaves the map once added and its Click stays wired.
			if (string.IsNullOrEmpty(commandName))
				return;
			CtlInfo ci=FindOrMakeInfo(ctl);
			ci.commandName=commandName;
		}

		public string GetTextKey(object ctl) {
			return
				map.ContainsKey(ctl)
				?	map[ctl].textKey
				:	null;
		}
		public void SetTextKey(object ctl, string textKey) {
			if (string.IsNullOrEmpty(textKey))
				return;
			CtlInfo ci=FindOrMakeInfo(ctl);
			ci.textKey=textKey;
		}

		public string GetMenuIconKey(object ctl) {
			return
				map.ContainsKey(ctl)
				?	map[ctl].menuIconKey
				:	null;
		}
		public void SetMenuIconKey(object ctl, string menuIconKey) {
			if (string.IsNullOrEmpty(menuIconKey))
				return;
			CtlInfo ci=FindOrMakeInfo(ctl);
			ci.menuIconKey=menuIconKey;
		}

		public string GetButtonIconKey(object ctl) {
			return
				map.ContainsKey(ctl)
				?	map[ctl].buttonIconKey
				:	null;
		}
		public void SetButtonIconKey(object ctl, string buttonIconKey) {
			if (string.IsNullOrEmpty(buttonIconKey))
				return;
			CtlInfo ci=FindOrMakeInfo(ctl);
			ci.buttonIconKey=buttonIconKey;
		}

		public string GetButtonTipKey(object ctl) {
			return
				map.ContainsKey(ctl)
				?	map[ctl].buttonTipKey
				:	null;
		}
		public void SetButtonTipKey(object ctl, string buttonTipKey) {
			if (string.IsNullOrEmpty(buttonTipKey))
				return;
			CtlInfo ci=FindOrMakeInfo(ctl);
			ci.buttonTipKey=buttonTipKey;
		}
		#endregion VS Property start
        public event CommandEventHandler Command;
		void CommandProvider_Click(object sender, EventArgs e) {
			// Every item in the map has Click wired to this handler, so the lookup cannot miss; an
			// item with only a text or icon key raises Command with a null commandName.
			CtlInfo ci=map[sender];
			if (Command!=null)
				Command(sender,new CommandEventArgs(ci.commandName));
		}

		/// <summary>
		/// The first Set call for an item both registers it and hooks its Click, so Click is
		/// subscribed exactly once per item regardless of how many keys are set.
		/// </summary>
		CtlInfo FindOrMakeInfo(object ctl) {
			CtlInfo ci=null;
			if (map.ContainsKey(ctl)) {
				ci=map[ctl];
			} else {
				ci=new CtlInfo();
				map.Add(ctl,ci);
				((ToolStripItem)ctl).Click+=new EventHandler(CommandProvider_Click);
				ci.eventsWired=true;
			}
			return ci;
		}
        /// <summary>
        /// Only menu items and SizableToolButtons are touched; other ToolStripItems with the same
        /// command name keep their state.
        /// </summary>
        public void SetEnabled(string commandName, bool enabled) {
            foreach (KeyValuePair<object,CtlInfo> kvp in map) {
                if (kvp.Value.commandName==commandName) {
                    if (kvp.Key is ToolStripMenuItem) {
                        ((ToolStripMenuItem)kvp.Key).Enabled=enabled;
                    }
                    if (kvp.Key is SizableToolButton) {
                        ((SizableToolButton)kvp.Key).Enabled=enabled;
                    }
                }
            }
        }
        public void SetChecked(string commandName, bool checkOn) {
            foreach (KeyValuePair<object,CtlInfo> kvp in map) {
                if (kvp.Value.commandName==commandName) {
                    if (kvp.Key is ToolStripMenuItem) {
                        ((ToolStripMenuItem)kvp.Key).Checked=checkOn;
                    }
                }
            }
        }
        /// <summary>
        /// Set captions, tooltips and icons from managed resources.
        /// </summary>
        /// <param name="resman">a resource manager</param>
		public void ApplyResources(System.Resources.ResourceManager resman) {
			// Runs over items registered through the Set calls, which is why the Set calls must
			// happen in InitializeComponent before this is called.
			foreach (KeyValuePair<object,CtlInfo> kvp in map) {
				if (kvp.Key is ToolStripMenuItem) {
					if (!string.IsNullOrEmpty(kvp.Value.textKey)) {
						string txt=resman.GetString(kvp.Value.textKey);
						if (txt!=null)
							((ToolStripMenuItem)kvp.Key).Text=txt;
					}
					if (!string.IsNullOrEmpty(kvp.Value.menuIconKey)) {
						// The resource must be an Icon; any other object type makes this cast
						// throw InvalidCastException.
						Icon ico=(Icon)resman.GetObject(kvp.Value.menuIconKey);
						if (ico!=null)
							using (Icon small=new Icon(ico,(int)ToolButtonSize.Small,(int)ToolButtonSize.Small))
								((ToolStripMenuItem)kvp.Key).Image=small.ToBitmap();
					}
				}
				if (kvp.Key is SizableToolButton) {
					if (!string.IsNullOrEmpty(kvp.Value.buttonTipKey)) {
						string txt=resman.GetString(kvp.Value.buttonTipKey);
						if (txt!=null)
							((SizableToolButton)kvp.Key).ToolTipText=txt;
					}
					if (!string.IsNullOrEmpty(kvp.Value.buttonIconKey)) {
						Icon ico=(Icon)resman.GetObject(kvp.Value.buttonIconKey);
						if (ico!=null)
							((SizableToolButton)kvp.Key).Icon=ico;
					}
				}
			}
		}

		public void SetButtonSize(ToolButtonSize buttonSize) {
			foreach (KeyValuePair<object,CtlInfo> kvp in map) {
				if (kvp.Key is SizableToolButton) {
					((SizableToolButton)kvp.Key).ButtonSize=buttonSize;
				}
			}
		}
	}
}
