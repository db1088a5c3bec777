/*
 * Loads a character image configuration from XML. It reads trigger definitions and selection
 * groups, a name-keyed dictionary of image nodes (plain images, animations, random sets and sets),
 * the overall size, the title, the root image, and optional mouth-symbol mappings. Load reads
 * these sections in a fixed order: Triggers, Images, Size, Title, RootImageName, Mouths. Because
 * of that order, an image can refer only to images listed before it or to the built-in mouth
 * image. On most malformed input Load logs a warning and returns false, while the loading
 * constructors turn that false into an exception. Dispose releases every image stored in the
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using System.Drawing;


namespace RipSync.Plugins.Extensions.RipSyncImage.Singer {
    /// <summary>
    /// Owns every image node it creates; all of them live in the images dictionary, which is what
    /// Dispose walks.
    /// </summary>
    class SingerConfig : IDisposable {

        /// <summary>
        /// Creates an empty configuration; title stays null, size stays empty and there is no root
        /// image until Load succeeds.
        /// </summary>
        public SingerConfig(string _imageDir) {
            imageDir = _imageDir;
        }

        /// <summary>
        /// Throws a bare Exception when Load returns false; the reason is recorded only in the log.
        /// </summary>
        public SingerConfig(string _filename, string _imageDir) {
            imageDir = _imageDir;
            if (!Load(_filename)) {
                throw new System.Exception();
            }
        }

        public SingerConfig(Stream _stream, string _imageDir) {
            imageDir = _imageDir;
            if (!Load(_stream)) {
                throw new System.Exception();
            }
        }
        /// <summary>
        /// Opens the file read-only and hands the stream to the stream overload. Any exception from
        /// opening or parsing, including conversion errors inside the stream overload, is logged
        /// and turned into false. The stream is closed on both paths.
        /// </summary>
        public bool Load(string _filename) {
            bool ret = true;
            FileStream fs = null;
            try {
                fs = new FileStream(_filename, FileMode.Open, FileAccess.Read);
                ret = this.Load(fs);

            }
            catch (Exception e) {
                Logger.GetInstance().ErrorWrite("ConfigLoader", e);
                ret = false;
            }
            if(fs != null){
                fs.Close();
            }
            return ret;
        }
        /// <summary>
        /// Parses the document, then rebuilds the configuration. A parse failure returns false
        /// before any existing images are cleared. Exceptions thrown after parsing, such as missing
        /// required attributes or bad numbers, leave this method uncaught.
        /// </summary>
        public bool Load(Stream _stream) {
            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs and entities are not fetched while loading.
            doc.XmlResolver = null;
            try {
                doc.Load(_stream);
            }
            catch (Exception e) {
                Logger.GetInstance().Write(LogLevel.WARN, "RipSyncImage", "XML解析でエラーが発生しました："+e.Message);
                return false;
            }
            // The mouth image is registered first under its own name, so Images children,
            // RootImageName and Mouths entries can refer to it like any other image.
            images.Clear();

            SingerImageMouth mouth = new SingerImageMouth(this);
            mouthImage = mouth;
            images.Add(mouth.Name, mouth);

            // The root element is taken even when an XML declaration or a comment comes first.
            XmlElement root = doc.DocumentElement;

            XmlNodeList nodeList;
            // GetElementsByTagName searches all descendants, not only direct children. Exactly one
            // Triggers element is needed; with none or several, the whole section is skipped
            // without a warning.
            nodeList = root.GetElementsByTagName("Triggers");
            if (nodeList.Count == 1) {
                foreach (XmlNode node in nodeList[0].ChildNodes) {
                    if (node is XmlElement) {
                        XmlElement triggerNode = (XmlElement)node;
                        //トリガーのロード
                        if (triggerNode.Name == "Trigger") {

                            // A trigger needs a name; group and preview are optional, and preview
                            // is resolved against imageDir. Default is on only when the attribute
                            // is "on" in any letter case, so "ON" gives true and "yes" gives
                            // false.
                            bool def = false;
                            if (triggerNode.Attributes["name"] == null) {
                                Logger.GetInstance().Write(LogLevel.WARN, "RipSyncImage", "無名のトリガーは無効です。");
                                continue;
                            }
                            string group = "";
                            if (triggerNode.Attributes["group"] != null) {
                                group = triggerNode.Attributes["group"].Value;
                            }
                            string preview = "";
                            if (triggerNode.Attributes["preview"] != null) {
                                preview = Path.Combine(imageDir,triggerNode.Attributes["preview"].Value);
                            }
                            if (triggerNode.Attributes["default"] != null) {
                                def = (triggerNode.Attributes["default"].Value.ToLower() == "on");
                            }
                            Trigger trigger = new Trigger(triggerNode.Attributes["name"].Value, group, preview, triggerList, def);
                            triggerList.AddTrigger(trigger);
                        }
                        // A Selection groups triggers that appear earlier in the same Triggers
                        // element, looked up by name. Comments, children without a Trigger
                        // attribute and unknown names are skipped. The group is added even if it
                        // ends up empty.
                        if (triggerNode.Name == "Selection") {
                            TriggerEach triggerEach = new TriggerEach();
                            foreach (XmlNode selectionNode in triggerNode.ChildNodes) {
                                if (selectionNode is XmlComment) {
                                    continue;
                                }
                                if (selectionNode.Attributes["Trigger"] == null) {
                                    Logger.GetInstance().Write(LogLevel.WARN, "RipSyncImage", "無名のトリガーは無効です。");
                                    continue;
                                }

                                string triggerName = selectionNode.Attributes["Trigger"].Value;
                                Trigger t = triggerList.GetTrigger(triggerName);
                                if (t == null) {
                                    Logger.GetInstance().Write(LogLevel.WARN, "RipSyncImage", String.Format("トリガー：{0}が見つかりません。", triggerName));
                                    continue;
                                }
                                triggerEach.AddTrigger(t);
                            }
                            triggerList.AddTriggerEach(triggerEach);

                        }
                    }
                }
            }

            //画像セクションの解析
            nodeList = root.GetElementsByTagName("Images");
            // Images is the only required section before Size, and a missing one fails the load.
            if (nodeList.Count != 1) {
                Logger.GetInstance().Write(LogLevel.WARN, "RipSyncImage", "Imagesエレメントが見つかりません。");
                return false;
            }
            foreach (XmlNode node in nodeList[0].ChildNodes) {
                if (node is XmlElement) {
                    XmlElement elem = (XmlElement)node;
                    SingerImageBase target = null;
                    //イメージの場合
                    if (elem.Name == "Image") {
                        SingerImageImage image = new SingerImageImage(this, imageDir);
                        target = image;
                        image.Filename = elem.Attributes["path"].Value;
                        XmlAttribute centerAttr = elem.Attributes["center"];
                        Point center;
                        if (centerAttr == null) {
                            center = new Point(0, 0);
                        }
                        else {
                            string[] temp = centerAttr.Value.Split(",".ToCharArray());
                            center = new Point(Convert.ToInt32(temp[0]), Convert.ToInt32(temp[1]));
                        }
                        image.Center = center;
                    }
                    //アニメーションの場合
                    if (elem.Name == "Animation") {
						// count defaults to 1 and interval to 0.5. Each child fills the frame at
						// its index, which defaults to 0. A missing imageName gives the empty
						// placeholder image. An unknown name logs a warning and skips the child,
						// so that frame and its offset keep their prior values. The child's center
						// becomes that frame's offset.
						XmlAttribute countAttr = elem.Attributes["count"];
						int count = (countAttr == null) ? 1 : System.Convert.ToInt32(countAttr.Value);
                        SingerImageAnimation animation = new SingerImageAnimation(this, count, imageDir);
                        target = animation;
						XmlAttribute intervalAttr = elem.Attributes["interval"];
						animation.Interval = (intervalAttr == null) ? 0.5 : System.Convert.ToDouble(intervalAttr.Value);
                        foreach (XmlNode childNode in elem.ChildNodes) {
                            if (childNode is XmlElement) {
                                XmlElement childAnimation = (XmlElement)childNode;
                                XmlAttribute indexAttr = childAnimation.Attributes["index"];
                                int index = (indexAttr == null) ? 0 : System.Convert.ToInt32(indexAttr.Value);
                                if (childAnimation.Attributes["imageName"] != null) {
                                    string imageName = childAnimation.Attributes["imageName"].Value;
                                    if (!images.ContainsKey(imageName)) {
                                        Logger.GetInstance().Write(LogLevel.WARN, "ConfigLoader", String.Format("images:{0}が見つかりません", imageName));
                                        continue;
                                    }
                                    animation.Images[index] = images[imageName];
                                }
                                else {
                                    animation.Images[index] = SingerImageEmpty.GetInstance();
                                }
                                XmlAttribute centerAttr = childAnimation.Attributes["center"];
                                Point center;
                                if (centerAttr == null) {
                                    center = new Point(0, 0);
                                }
                                else {
                                    string[] temp = centerAttr.Value.Split(",".ToCharArray());
                                    center = new Point(Convert.ToInt32(temp[0]), Convert.ToInt32(temp[1]));
                                }
                                animation.Offsets[index] = center;
                            }
                        }
                    }
                    //ランダムの場合
                    if (elem.Name == "Random") {
						// Same rules as Animation: count defaults to 1, interval to 0.5, and each
						// child sets the image and offset at its index.
						XmlAttribute countAttr = elem.Attributes["count"];
						int count = (countAttr == null) ? 1 : System.Convert.ToInt32(countAttr.Value);
                        SingerImageRandom random = new SingerImageRandom(this, count, imageDir);
                        target = random;
						XmlAttribute intervalAttr = elem.Attributes["interval"];
						random.Interval = (intervalAttr == null) ? 0.5 : System.Convert.ToDouble(intervalAttr.Value);
                        foreach (XmlNode childNode in elem.ChildNodes) {
                            if (childNode is XmlElement) {
                                XmlElement childRandom = (XmlElement)childNode;
                                XmlAttribute indexAttr = childRandom.Attributes["index"];
                                int index = (indexAttr == null) ? 0 : System.Convert.ToInt32(indexAttr.Value);
                                if (childRandom.Attributes["imageName"] != null) {
                                    string imageName = childRandom.Attributes["imageName"].Value;
                                    if (!images.ContainsKey(imageName)) {
                                        Logger.GetInstance().Write(LogLevel.WARN, "ConfigLoader", String.Format("images:{0}が見つかりません", imageName));
                                        continue;
                                    }
                                    random.Images[index] = images[imageName];
                                }
                                else {
                                    random.Images[index] = SingerImageEmpty.GetInstance();
                                }
                                XmlAttribute centerAttr = childRandom.Attributes["center"];
                                Point center;
                                if (centerAttr == null) {
                                    center = new Point(0, 0);
                                }
                                else {
                                    string[] temp = centerAttr.Value.Split(",".ToCharArray());
                                    center = new Point(Convert.ToInt32(temp[0]), Convert.ToInt32(temp[1]));
                                }
                                random.Offsets[index] = center;
                            }
                        }
                    }

                    //セットの場合
                    if (elem.Name == "Set") {
						// Unlike Animation and Random, each child must carry an imageName that
						// names an existing image. The dictionary indexer throws on an unknown
						// name instead of logging it. The per-child offset comes from the offset
						// attribute, not center.
						XmlAttribute countAttr = elem.Attributes["count"];
						int count = (countAttr == null) ? 1 : System.Convert.ToInt32(countAttr.Value);
                        SingerImageSet set = new SingerImageSet(this, count);
                        target = set;
                        foreach (XmlNode childNode in elem.ChildNodes) {
                            if (childNode is XmlElement) {

                                XmlElement setNode = (XmlElement)childNode;
                                XmlAttribute indexAttr = setNode.Attributes["index"];
                                int index = (indexAttr == null) ? 0 : System.Convert.ToInt32(indexAttr.Value);
                                set.Images[index] = images[setNode.Attributes["imageName"].Value];
                                indexAttr = setNode.Attributes["offset"];
                                Point center;
                                if (indexAttr == null) {
                                    center = new Point(0, 0);
                                }
                                else {
                                    string[] temp = indexAttr.Value.Split(",".ToCharArray());
                                    center = new Point(Convert.ToInt32(temp[0]), Convert.ToInt32(temp[1]));
                                }
                                set.Offsets[index] = center;
                            }
                        }
                    }

                    // Any other element name fails the load.
                    if (target == null) {
                        Logger.GetInstance().Write(LogLevel.WARN, "RipSyncImage", String.Format("{0}は不明なエレメントです。", elem.Name));
                        return false;
                    }

                    //起動位置
                    XmlAttribute attr = elem.Attributes["center"];
                    Point point;
                    if (attr == null) {
                        point = new Point(0, 0);
                    }
                    else {
                        string[] temp = attr.Value.Split(",".ToCharArray());
                        point = new Point(Convert.ToInt32(temp[0]), Convert.ToInt32(temp[1]));
                    }
                    target.Center = point;

                    //名前
                    target.Name = elem.Attributes["name"].Value;

                    //サイズ
                    attr = elem.Attributes["size"];
                    // A missing size returns false in the middle of the section, leaving the
                    // images read so far in the dictionary.
                    if(attr==null){
                        return false;
                    }
                    string[] sz = attr.Value.Split(",".ToCharArray());
                    //表示サイズ
                    target.ImageSize = new Size(Convert.ToInt32(sz[0]), Convert.ToInt32(sz[1]));

                    //名前
                    target.Name = elem.Attributes["name"].Value;


                    //トリガー名
                    attr = elem.Attributes["trigger"];
                    if (attr != null) {
                        // A leading "!" inverts the trigger: "!smile" sets Not and looks up
                        // "smile". An unknown name stores whatever GetTrigger returns, which the
                        // Selection code treats as null when nothing is found.
                        if (attr.Value.StartsWith("!")) {
                            target.Not = true;
                            target.Trigger = triggerList.GetTrigger(attr.Value.Substring(1));
                        }
                        else {
                            target.Trigger = triggerList.GetTrigger(attr.Value);
                        }
                    }


                    // Dictionary.Add throws on a duplicate name, including a clash with the mouth
                    // image's name.
                    images.Add(target.Name, target);
                }
            }


            nodeList = root.GetElementsByTagName("Size");
            if (nodeList.Count != 1) {
                Logger.GetInstance().Write(LogLevel.WARN, "RipSyncImage", "Sizeエレメントが見つかりません。");
                return false;
            }
            // Size is read from the element's first child text as "width,height", for example
            // "320,240".
            string size = nodeList[0].FirstChild.Value;
            string[] temps = size.Split(",".ToCharArray());
            this.size = new Size(Convert.ToInt32(temps[0]), Convert.ToInt32(temps[1]));


            nodeList = root.GetElementsByTagName("Title");
            if (nodeList.Count != 1) {
                Logger.GetInstance().Write(LogLevel.WARN, "RipSyncImage", "Titleエレメントが見つかりません。");
                return false;
            }
            title = nodeList[0].FirstChild.Value;


            nodeList = root.GetElementsByTagName("RootImageName");
            if (nodeList.Count != 1) {
                Logger.GetInstance().Write(LogLevel.WARN, "RipSyncImage", "RootImageNameエレメントが見つかりません。");
                return false;
            }
            // The root image must already be in the dictionary, either as an Images entry or as
            // the mouth image.
            if (!images.ContainsKey(nodeList[0].FirstChild.Value)) {
                Logger.GetInstance().Write(LogLevel.WARN, "RipSyncImage", "RootImageNameに対応するイメージが見つかりません。");
                return false;
            }
            rootImage = images[nodeList[0].FirstChild.Value];

            // Mouths is optional. When exactly one Mouths element exists, mouth images count as
            // present even if it has no usable children.
            nodeList = root.GetElementsByTagName("Mouths");
            if (nodeList.Count != 1) {
                this.hasMouthImages = false;
            }
            else {
                this.hasMouthImages = true;
                foreach (XmlNode node in nodeList[0].ChildNodes) {
                    if (node is XmlElement) {
                        XmlElement elem = (XmlElement)node;
                        SingerImageBase image = null;
                        bool defaultImage = false;
                        string symbol = null;
                        // A Default entry registers its image with a null symbol as the default.
                        // An element with both symbol and imageName is handled by the next branch,
                        // which replaces the image but keeps the default flag set.
                        if (elem.Name == "Default" && elem.Attributes["imageName"] != null) {
                            string imageName = elem.Attributes["imageName"].Value;
                            if (!images.ContainsKey(imageName)) {
                                Logger.GetInstance().Write(LogLevel.WARN, "RipSyncImage", String.Format("イメージ名{0}が見つかりません。", imageName));
                                return false;
                            }
                            image = images[imageName];
                            defaultImage = true;
                        }
                        if (elem.Attributes["symbol"] != null && elem.Attributes["imageName"] != null) {
                            string imageName = elem.Attributes["imageName"].Value;
                            if (elem.Attributes["symbol"] != null) {
                                symbol = elem.Attributes["symbol"].Value;
                            }
                            if (!images.ContainsKey(imageName)) {
                                Logger.GetInstance().Write(LogLevel.WARN, "RipSyncImage", String.Format("イメージ名{0}が見つかりません。", imageName));
                                return false;
                            }
                            image = images[imageName];
                        }
                        // Elements with neither a Default imageName nor a symbol plus imageName
                        // are ignored. A refused AddSymbol fails the whole load.
                        if (image != null && !mouth.AddSymbol(symbol, image, defaultImage)) {
                            Logger.GetInstance().Write(LogLevel.WARN, "RipSyncImage", "シンボル情報が追加できません。");
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        string imageDir = null;
        string title = null;
        Size size;
        /// <summary>
        /// Maps image names to nodes; filled by Load in document order, and read for
        /// cross-references and for Dispose.
        /// </summary>
        Dictionary<string, SingerImageBase> images = new Dictionary<string, SingerImageBase>();

        /// <summary>
        /// Created once per instance and filled by the Triggers section; image nodes keep
        /// references to its triggers.
        /// </summary>
        TriggerList triggerList = new TriggerList();

        SingerImageBase rootImage = null;
        SingerImageBase mouthImage = null;
        bool hasMouthImages = false;
        public Size GetSize() {
            return size;
        }

        public SingerImageBase GetRootImage() {
            return rootImage;
        }

        public bool HasMouthImages() {
            return hasMouthImages;
        }

        public TriggerList Triggers {
            get { return triggerList; }
        }

        public string Title {
            get { return title; }
        }

        public override string ToString() {
            return title;
        }

        /// <summary>
        /// Disposes every stored image, the mouth image included; the dictionary itself is not
        /// cleared.
        /// </summary>
        public void Dispose() {
            foreach(SingerImageBase image in images.Values){
                image.Dispose();
            }
        }
    }
}
