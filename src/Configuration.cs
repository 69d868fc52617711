/*
 * Keeps one XML settings document per user, named after the running executable, and hands out its
 * root element. RootNode loads the document on first use: first from the per-user local
 * application data folder, otherwise from a copy of a file beside the executable, otherwise from a
 * new empty document. CheckConf adds missing child elements and saves at once. Save writes only
 * after RootNode has run.
 */
using System;
using System.IO;
using System.Xml;


namespace StationMonitor
{
	public static class Configuration{


		private static XmlDocument Doc;

		private static FileInfo LocalConf;

		
		
		public static XmlNode RootNode{
			get{
				
				
				//Frogt no der iweregeordenter Konfiguratiuons.Datei
				string app = System.Windows.Forms.Application.ExecutablePath;
				
				// Splitting on both separators keeps only the file name. For example,
				// "C:\Apps\Mon.exe" gives "Mon.exe", and the split on dots below gives "Mon" as
				// the file stem.
				string[] appstruct = app.Split('\\', '/');
				
				
				
				app = appstruct[appstruct.Length-1];
				
				appstruct = app.Split('.');
				
				
				// The file is read once per process, and later reads return the cached root.
				if (Doc == null){
					
					System.Text.StringBuilder sb = new System.Text.StringBuilder(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
					
					
					
					sb.Append("\\SelreTra");
					
					
					DirectoryInfo di = new DirectoryInfo(sb.ToString());
						
					// The folder must exist before the new document is saved to it.
					if (!di.Exists){
						di.Create();
					}
					
					Doc = new XmlDocument();
					
					sb = new System.Text.StringBuilder(di.FullName);
					
					sb.Append('\\');
					
					sb.Append(appstruct[0]);
					
					sb.Append(".conf");
					
					LocalConf = new FileInfo(sb.ToString());
					
					if (LocalConf.Exists){
						Doc.Load(LocalConf.FullName);
					} else {
						//Default Datei probieren zu luesen
						
						sb = new System.Text.StringBuilder(System.Windows.Forms.Application.StartupPath);
						
						sb.Append('\\');
						
						sb.Append(appstruct[0]);
						
						sb.Append(".conf");
						
						FileInfo fi = new FileInfo(sb.ToString());
						
						if (!fi.Exists){
							// The root element is named after the executable stem. The document is
							// saved and then reloaded, so Doc matches the file on disk.
							Doc.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\" ?><" + appstruct[0] + "></" + appstruct[0] + ">");
							
							Doc.Save(LocalConf.FullName);
							
							Doc = new XmlDocument();
							
							Doc.Load(LocalConf.FullName);
							
						} else {
							// The default beside the executable is copied, overwriting any
							// existing file, so later saves change only the per-user copy.
							File.Copy(fi.FullName, LocalConf.FullName, true);
							Doc.Load(LocalConf.FullName);
						}
					}
				}
				
				return Doc.DocumentElement;
			}
		}
		
		public static XmlNode CheckConf(string Name){
			return CheckConf(RootNode, Name, null);
		}
		
		public static XmlNode CheckConf(string Name, string Default){
			return CheckConf(RootNode, Name, Default);
		}
		
		public static XmlNode CheckConf(XmlNode RefNode, string Name){
			return CheckConf(RefNode, Name, null);
		}
		
		
		public static XmlNode CheckConf(XmlNode RefNode, string Name, string Default){
			// The indexer returns the first child element with this name, or null.
			XmlNode node = RefNode[Name];
			
			if (node == null){
				
				node = RefNode.OwnerDocument.CreateNode(XmlNodeType.Element, Name, null);
				
				// A null or empty default leaves the new element empty.
				if (Default != null && Default.Length>0){
					node.InnerText = Default;
				}
				
				
				RefNode.AppendChild(node);
				
				Save();
			}
			
			return node;
		}
		
		
		
		/// <summary>
		/// Does nothing until RootNode has been read, since Doc and LocalConf are set together there.
		/// </summary>
		public static void Save(){
			if (Doc != null){
				Doc.Save(LocalConf.FullName);
			}
		}
		
	}
	
}
