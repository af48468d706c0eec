using System;
using System.IO;
using System.Reflection;

namespace Talritix.Onyx5.UICommon {
	/// <summary>
	/// Establishes a unique name for the product by combination of a company
	/// name, assembly name, and major/minor version numbers.
	/// </summary>
	public class UniqueProductInfo {
		public string companyName;
		public string applicationName;
		public string versionPair;

		/// <summary>
		/// Gets info from the Company attribute of the current assembly, and
		/// by the name parts of the Entry, Calling, Executing, or Type'ed
		/// assembly.
		/// </summary>
		public UniqueProductInfo()
			: this(null,PreferredAssemblyType.None) {
		}
		/// <summary>
        /// Gets assembly info from the Company attribute of the current
        /// assembly, and by the name parts of the Entry, Calling, Executing,
        /// or Type'ed assembly.
		/// </summary>
		public UniqueProductInfo(string companyName)
			: this(companyName,PreferredAssemblyType.None) {
		}
		/// <summary>
		/// With None, candidates are tried in order Entry, Calling, Executing, Type; any other
		/// value tries just that one. GetEntryAssembly returns null when started from unmanaged
		/// code, so the later choices act as fallbacks.
		/// </summary>
		public UniqueProductInfo(string companyName, PreferredAssemblyType preferredAssembly) {
			this.companyName=companyName;
			Assembly a=null;
			// try various choices
			if (a==null && (preferredAssembly==PreferredAssemblyType.None || preferredAssembly==PreferredAssemblyType.Entry)) {
				a=Assembly.GetEntryAssembly();
			}
			if (a==null && (preferredAssembly==PreferredAssemblyType.None || preferredAssembly==PreferredAssemblyType.Calling)) {
				// Gives the assembly that called this constructor; a chained constructor call
				// counts as this assembly itself.
				a=Assembly.GetCallingAssembly();
			}
			if (a==null && (preferredAssembly==PreferredAssemblyType.None || preferredAssembly==PreferredAssemblyType.Executing)) {
				a=Assembly.GetExecutingAssembly();
			}
			if (a==null && (preferredAssembly==PreferredAssemblyType.None || preferredAssembly==PreferredAssemblyType.Type)) {
				a=this.GetType().Assembly;
			}
			if (a==null) {
				throw new InvalidOperationException(string.Format("No assembly could be located for preferred type {0}",preferredAssembly));
			}
			AssemblyName assemblyName=a.GetName();

            object[] o=a.GetCustomAttributes(typeof(AssemblyCompanyAttribute),true);
			// An AssemblyCompany attribute on the assembly overrides a supplied companyName; the
			// argument is only used when the attribute is absent.
			if (o.Length==0 && companyName==null)
                throw new ArgumentException(
                    string.Format("No companyName argument is supplied and no CompanyName attribute is found on assembly '{0}'",
                        assemblyName.Name));
            if (o.Length>0)
                this.companyName = ((AssemblyCompanyAttribute)o[0]).Company;
			this.applicationName=assemblyName.Name;
			Version v=assemblyName.Version;
			versionPair=string.Format("{0}.{1}",v.Major, v.Minor);
		}
		public string GetUniqueString(char join) {
			return GetUniqueString(new string(join,1));
		}
		public string GetUniqueString(string join) {
			// Company, application and version joined by the separator; for example "Talritix",
			// "Onyx", "5.0" with '\' gives "Talritix\Onyx\5.0".
			return string.Format("{1}{0}{2}{0}{3}",join,companyName,applicationName,versionPair);
		}
		public string GetUniqueFile(string filename, bool createPath) {
			string localAppData=Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
			// Using the directory separator as the joiner turns the unique string into three
			// nested folders under local application data.
			string path=Path.Combine(localAppData,GetUniqueString(Path.DirectorySeparatorChar));
			// CreateDirectory also makes missing parent folders; with createPath false the
			// returned path may not exist.
			if (createPath && !Directory.Exists(path))
				Directory.CreateDirectory(path);
			return Path.Combine(path,filename);
		}
		public DirectoryInfo GetUniqueFolder(bool createPath) {
			string localAppData=Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
			string path=Path.Combine(localAppData,GetUniqueString(Path.DirectorySeparatorChar));
            DirectoryInfo di=new DirectoryInfo(path);
			if (createPath && !di.Exists)
				di.Create();
			return di;
		}
	}
}
