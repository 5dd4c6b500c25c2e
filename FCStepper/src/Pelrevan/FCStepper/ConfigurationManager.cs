using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace Pelrevan.FCStepper
{
    /// <summary>
    /// Holds the applet's XML configuration (Config/Pelrevan.FCStepper.Configuration.xml, checked by
    /// the schema beside it). The applet writes the same file through its setup grid and then reads
    /// Config again without asking for a reload, so Config reads the file anew whenever its bytes
    /// differ from those last read.
    /// </summary>
    public class ConfigurationManager
    {
        private static ConfigurationManager m_instance = null;
        private static readonly object m_lock = new object();
        private static readonly XmlSerializer m_serializer = new XmlSerializer(typeof(FCStepperConfiguration));

        private string m_fileName = null;
        private byte[] m_fileContent = null;
        private FCStepperConfiguration m_config = null;

        private ConfigurationManager()
        {
        }

        /// <summary>
        /// The one manager of the process.
        /// </summary>
        public static ConfigurationManager GetInstance()
        {
            lock (m_lock)
            {
                if (m_instance == null)
                    m_instance = new ConfigurationManager();
                return m_instance;
            }
        }

        /// <summary>
        /// Reads the file and keeps its path for later reads. A missing file throws an IOException,
        /// a file that does not match the configuration an InvalidOperationException.
        /// </summary>
        public void loadConfiguration(string xmlFullPath)
        {
            lock (m_lock)
            {
                m_fileName = xmlFullPath;
                Read(File.ReadAllBytes(xmlFullPath));
            }
        }

        /// <summary>
        /// The configuration as the file holds it now; null before loadConfiguration. If the file
        /// cannot be read any more, the last values read are kept.
        /// </summary>
        public FCStepperConfiguration Config
        {
            get
            {
                lock (m_lock)
                {
                    if (m_fileName != null)
                    {
                        byte[] content = null;
                        try
                        {
                            content = File.ReadAllBytes(m_fileName);
                        }
                        catch (IOException)
                        {
                        }
                        catch (UnauthorizedAccessException)
                        {
                        }
                        if (content != null && !content.SequenceEqual(m_fileContent))
                            Read(content);
                    }
                    return m_config;
                }
            }
        }

        private void Read(byte[] content)
        {
            using (MemoryStream stream = new MemoryStream(content))
            {
                m_config = (FCStepperConfiguration)m_serializer.Deserialize(stream);
            }
            m_fileContent = content;
        }
    }

    /// <summary>
    /// Root element of the configuration file; each setting is an attribute of one of its child
    /// elements.
    /// </summary>
    [XmlRoot("FCStepperConfiguration")]
    public class FCStepperConfiguration
    {
        public InstrumentInformationConfig InstrumentInformation = new InstrumentInformationConfig();
        public SelectedAddressConfig SelectedAddress = new SelectedAddressConfig();
        public MemorizedPositionsConfig MemorizedPositions = new MemorizedPositionsConfig();
        public DiagnosticsConfig Diagnostics = new DiagnosticsConfig();
        public ModelsConfig Models = new ModelsConfig();
    }

    public class InstrumentInformationConfig
    {
        /// <summary>
        /// Milliseconds between two polls of the controller.
        /// </summary>
        [XmlAttribute] public int PollingInterval;
    }

    public class SelectedAddressConfig
    {
        /// <summary>
        /// Address (1..31) of the controller the applet talks to.
        /// </summary>
        [XmlAttribute] public string ControllerAddress = string.Empty;
    }

    /// <summary>
    /// RollingBufferN holds the memorized positions of the axis at address N, in the form of
    /// MemorizedPositionManager.ConfigurationString.
    /// </summary>
    public class MemorizedPositionsConfig
    {
        /// <summary>
        /// Largest number of positions memorized per axis.
        /// </summary>
        [XmlAttribute] public int BufferDepth;
        [XmlAttribute] public string RollingBuffer1 = string.Empty;
        [XmlAttribute] public string RollingBuffer2 = string.Empty;
        [XmlAttribute] public string RollingBuffer3 = string.Empty;
        [XmlAttribute] public string RollingBuffer4 = string.Empty;
        [XmlAttribute] public string RollingBuffer5 = string.Empty;
        [XmlAttribute] public string RollingBuffer6 = string.Empty;
        [XmlAttribute] public string RollingBuffer7 = string.Empty;
        [XmlAttribute] public string RollingBuffer8 = string.Empty;
        [XmlAttribute] public string RollingBuffer9 = string.Empty;
        [XmlAttribute] public string RollingBuffer10 = string.Empty;
        [XmlAttribute] public string RollingBuffer11 = string.Empty;
        [XmlAttribute] public string RollingBuffer12 = string.Empty;
        [XmlAttribute] public string RollingBuffer13 = string.Empty;
        [XmlAttribute] public string RollingBuffer14 = string.Empty;
        [XmlAttribute] public string RollingBuffer15 = string.Empty;
        [XmlAttribute] public string RollingBuffer16 = string.Empty;
        [XmlAttribute] public string RollingBuffer17 = string.Empty;
        [XmlAttribute] public string RollingBuffer18 = string.Empty;
        [XmlAttribute] public string RollingBuffer19 = string.Empty;
        [XmlAttribute] public string RollingBuffer20 = string.Empty;
        [XmlAttribute] public string RollingBuffer21 = string.Empty;
        [XmlAttribute] public string RollingBuffer22 = string.Empty;
        [XmlAttribute] public string RollingBuffer23 = string.Empty;
        [XmlAttribute] public string RollingBuffer24 = string.Empty;
        [XmlAttribute] public string RollingBuffer25 = string.Empty;
        [XmlAttribute] public string RollingBuffer26 = string.Empty;
        [XmlAttribute] public string RollingBuffer27 = string.Empty;
        [XmlAttribute] public string RollingBuffer28 = string.Empty;
        [XmlAttribute] public string RollingBuffer29 = string.Empty;
        [XmlAttribute] public string RollingBuffer30 = string.Empty;
        [XmlAttribute] public string RollingBuffer31 = string.Empty;
    }

    public class DiagnosticsConfig
    {
        /// <summary>
        /// Milliseconds waited between two commands sent from a command file.
        /// </summary>
        [XmlAttribute] public int Delay;
    }

    public class ModelsConfig
    {
        public InstrumentInfoConfig InstrumentInfo = new InstrumentInfoConfig();
    }

    public class InstrumentInfoConfig
    {
        /// <summary>
        /// Controller model(s) the applet supports, shown on the About page.
        /// </summary>
        [XmlAttribute] public string InstrumentType = string.Empty;
    }
}
