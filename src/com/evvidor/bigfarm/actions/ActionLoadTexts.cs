/*
 * Loads translated UI strings from an XML file and writes them into the static string fields of
 * BigFarmTexts by reflection, matching each row id to a field name. Until the loader reports the
 * text URL as available, updates do nothing. After that, the XML is read in slices of about 0.1
 * seconds per update. At the end, ids with no text are logged, time unit letters are set for
 * languages other than Russian, and the action finishes.
 */
using com.evvidor.utils;
using System;
using System.Xml;
using System.Linq;
using UnityEngine;
using System.Reflection;
using System.Collections.Generic;
using System.IO;
using Debug = UnityEngine.Debug;

namespace com.evvidor.bigfarm.actions
{
	public class ActionLoadTexts : com.evvidor.actions.Action
	{
		private XmlReader _reader;
		
		private Type _bfText;
		private FieldInfo[] _textFields;
		/// <summary>
		/// Field name to whether a text arrived. Every field starts false except TXT_EMPTY_STRING,
		/// which is never expected in the file.
		/// </summary>
		private Dictionary<string, bool> _textsList;
		private bool _isOption;
		/// <summary>
		/// True between the start of a row or option and its end tag.
		/// </summary>
		private bool _isProcessing;
		private String _id;
		private String _value;
		private Vector<string> _options;
		
		public String url
		{
			get {
				return "https://cdn.example/bf/content/xml/" + BigFarmGlobals.LANGUAGE + "/texts_" + BigFarmGlobals.versionTexts + ".xml";
			}
		}

        private ActionLoadAnyTexts _loadAnyTxt;

		public ActionLoadTexts(ActionLoadAnyTexts loadAnyTxt) {
            _loadAnyTxt = loadAnyTxt;
            
		}
		
		override public void onActionUpdate()
		{
			if (_reader == null)
			{
                // Keeps polling each update until the shared loader has this URL; setup runs only
                // once, after which _reader is no longer null.
                if (_loadAnyTxt.CheckUrl(url)) {
					_bfText = typeof(BigFarmTexts);
					_textFields = _bfText.GetFields();

					_textsList = new Dictionary<string, bool>();
					foreach (FieldInfo field in _textFields)
						_textsList[field.Name] = false;
					_textsList["TXT_EMPTY_STRING"] = true;

					_isOption = false;
					_isProcessing = false;
					_id = "";
					_value = "";
					_options = new Vector<string>();

                    _reader = XmlReader.Create(new StringReader(_loadAnyTxt.GetText(url)));
				}
				return;
			}
			
			var completed = false;
			var begin = Time.realtimeSinceStartup;
			var period = 0.1f;
			while (Time.realtimeSinceStartup - begin < period)
			{
				if (!_reader.Read())
				{
					completed = true;
					break;
				}
				
				switch (_reader.NodeType)
				{
				case XmlNodeType.Element:
					if (_reader.Name == "row")
					{
						// A new row closes any option list collected for the previous row.
						if (_isOption)
						{
							storeOptions();
						}
						_isProcessing = true;
						_id = _reader.GetAttribute("id");
						_value = "";
					} else if (_reader.Name == "option")
					{
						_isOption = true;
						_isProcessing = true;
					}
					break;
					
				case XmlNodeType.Text:
					if (_isOption)
					{
                        _options.push(new string[]{_reader.Value});
					}
					else
					{
						_value = _reader.Value;
					}
					break;
					
				case XmlNodeType.EndElement:
					if (_isProcessing)
					{
						if (!_isOption)
						{
							// Ids with no matching field are logged but still marked as seen.
							if (_bfText.GetField(_id) != null)
							{
								_bfText.GetField(_id).SetValue(null, _value);
							} else
							{
								Debug.Log("Cant find string: " + _id);
							}
							_textsList[_id] = true;
						}
						// For option rows, only the processing flag is cleared; the options are
						// stored when the next row starts or when reading ends.
						_isProcessing = false;
					}
					break;
				}
			}
			
			if (completed)
			{
				if (_isOption)
				{
					storeOptions();
				}

				var notDefinedFields = string.Join(";", _textsList
					.Where(x => x.Value == false)
				    .Select(x => x.Key)
				    .ToArray());

				if (!string.IsNullOrEmpty(notDefinedFields))
				{
					Debug.LogWarning("List of not filled texts ids: " + notDefinedFields);
				}

				if (BigFarmGlobals.LANGUAGE != "ru")
				{
					Utils.DAYS_LETTER = "d";
					Utils.HOURS_LETTER = "h";
					Utils.MINUTES_LETTER = "m";
					Utils.SECONDS_LETTER = "s";
				}
				
				_reader = null;
				_bfText = null;
				_textFields = null;
				_textsList.Clear();
				_textsList = null;
				_options = null;
				
				finishAction();
			}
		}

		/// <summary>
		/// Stores the options collected for the current row as its field's value.
		/// </summary>
		private void storeOptions()
		{
			if (_bfText.GetField(_id) != null)
			{
				_bfText.GetField(_id).SetValue(null, _options);
			} else
			{
				Debug.Log("Cant find string: " + _id);
			}
			_textsList[_id] = true;
			_isOption = false;
			_options = new Vector<string>();
		}

		override public void onActionFinish()
		{
			Debug.Log("ActionLoadTexts:onActionFinish:" + Time.realtimeSinceStartup);

            if (BigFarmGlobals.FLAG_LOG_LOAD_PROGRESS)
			com.evvidor.utils.Debug.instance.trackEvent("load", "texts loaded", "-", 1);

			// Runs after all fields are set, so listeners see the loaded texts.
			BigFarmTexts.OnTranslationLoaded();
			
			com.evvidor.utils.Debug.instance.writeLog("LoadTexts OK");

            EcoFarm.Game.Facade.UserInterface.LoadingScreen.ProgressBar.goToPercent(50f);
		}
	}
}
