/*
 * Keeps one shared settings object, created on first request, and writes it to or replaces it from
 * an XML file with XmlSerializer. Load swaps in a new object, so references taken earlier from
 * GetInstance keep the old one.
 */
using System.IO;
using System.Xml.Serialization;
using RipSync.Managers;
using RipSync.Plugins.Bases;

using RipSync.Plugins.Extensions.RipSyncImage.Singer;

namespace RipSync.Plugins.Extensions.RipSyncImage
{
	/// <summary>
	/// 設定クラス
	/// </summary>
	public class Config{
		private static Config instance;
		public string FilePath = "";
		public static Config GetInstance(){
			if(instance == null){
				instance = new Config();
			}
			return instance;
		}
		private Config(){
		}
		public static bool Save(string _path){
			// With no instance created yet, nothing is written and no file is made, but the call
			// still reports success.
			if(instance == null){
				return true;
			}
			using(TextWriter sw = new StreamWriter(_path)){
				XmlSerializer ser = new XmlSerializer(typeof(Config));
				ser.Serialize(sw, instance);
			}
			return true;
		}
		public static bool Load(string _path){
			using(TextReader sr = new StreamReader(_path)){
				XmlSerializer ser = new XmlSerializer(typeof(Config));
				instance = (Config)ser.Deserialize(sr);
			}
			return true;
		}
	}
}
