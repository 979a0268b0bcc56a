namespace MKSerachWebPartDialog
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
    using System.Linq.Expressions;
    using System.ComponentModel;
    using System;

	[global::System.Data.Linq.Mapping.DatabaseAttribute(Name="mkPeople")]
	public class DataClasses1DataContext : System.Data.Linq.DataContext
	{
		private static System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();

        public static string conn = System.Configuration.ConfigurationManager.ConnectionStrings["mkPeople"].ConnectionString;

        public DataClasses1DataContext():
				base(conn, mappingSource)
		{
		}
		
		public DataClasses1DataContext(string connection) : 
				base(connection, mappingSource)
		{
		}
		
		public DataClasses1DataContext(System.Data.IDbConnection connection) : 
				base(connection, mappingSource)
		{
		}
		
		public DataClasses1DataContext(string connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
		}
		
		public DataClasses1DataContext(System.Data.IDbConnection connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
		}
		
        public System.Data.Linq.Table<PeopleImportContactsWorkstation> PeopleImportContactsWorkstations
		{
			get
			{
				return this.GetTable<PeopleImportContactsWorkstation>();
			}
		}
		
		public System.Data.Linq.Table<PeopleImportContactsPhone> PeopleImportContactsPhones
		{
			get
			{
				return this.GetTable<PeopleImportContactsPhone>();
			}
		}
		
		public System.Data.Linq.Table<mkPeopleAlternateContact> mkPeopleAlternateContacts
		{
			get
			{
				return this.GetTable<mkPeopleAlternateContact>();
			}
		}
	}

    [global::System.Data.Linq.Mapping.TableAttribute(Name = "dbo.PeopleImportContactsWorkstation")]
	public class PeopleImportContactsWorkstation
	{
		
		private string _HRID;
		
		private string _Workstation;
		
		public PeopleImportContactsWorkstation()
		{
		}

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_HRID", DbType = "NVarChar(50) NOT NULL", CanBeNull = false)]
		public string HRID
		{
			get
			{
				return this._HRID;
			}
			set
			{
				if ((this._HRID != value))
				{
					this._HRID = value;
				}
			}
		}

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Workstation", DbType = "VarChar(50) NOT NULL", CanBeNull = false)]
		public string Workstation
		{
			get
			{
				return this._Workstation;
			}
			set
			{
				if ((this._Workstation != value))
				{
					this._Workstation = value;
				}
			}
		}
	}

    [global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.PeopleImportContactsPhone")]
	public class PeopleImportContactsPhone
	{
		
		private string _HRID;
		
		private int _PhoneTypeID;
		
		private string _PhoneCountryCode;
		
		private string _PhoneNumber;
		
		private string _PhoneExtension;
		
		private bool _PrimaryPhoneNumber;
		
		public PeopleImportContactsPhone()
		{
		}

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HRID", DbType="Char(50) NOT NULL", CanBeNull=false)]
		public string HRID
		{
			get
			{
				return this._HRID;
			}
			set
			{
				if ((this._HRID != value))
				{
					this._HRID = value;
				}
			}
		}

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PhoneTypeID", DbType="Int NOT NULL")]
		public int PhoneTypeID
		{
			get
			{
				return this._PhoneTypeID;
			}
			set
			{
				if ((this._PhoneTypeID != value))
				{
					this._PhoneTypeID = value;
				}
			}
		}
		
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PhoneCountryCode", DbType="Char(50) NOT NULL", CanBeNull=false)]
		public string PhoneCountryCode
		{
			get
			{
				return this._PhoneCountryCode;
			}
			set
			{
				if ((this._PhoneCountryCode != value))
				{
					this._PhoneCountryCode = value;
				}
			}
		}
		
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PhoneNumber", DbType="Char(255) NOT NULL", CanBeNull=false)]
		public string PhoneNumber
		{
			get
			{
				return this._PhoneNumber;
			}
			set
			{
				if ((this._PhoneNumber != value))
				{
					this._PhoneNumber = value;
				}
			}
		}
		
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PhoneExtension", DbType="Char(50)")]
		public string PhoneExtension
		{
			get
			{
				return this._PhoneExtension;
			}
			set
			{
				if ((this._PhoneExtension != value))
				{
					this._PhoneExtension = value;
				}
			}
		}
		
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PrimaryPhoneNumber", DbType="Bit NOT NULL")]
		public bool PrimaryPhoneNumber
		{
			get
			{
				return this._PrimaryPhoneNumber;
			}
			set
			{
				if ((this._PrimaryPhoneNumber != value))
				{
					this._PrimaryPhoneNumber = value;
				}
			}
		}
	}

    [global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.mkPeopleAlternateContact")]
	public class mkPeopleAlternateContact : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private string _HRID;
		
		private string _SecondaryHRID;
		
		private int _Sequence;
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		public mkPeopleAlternateContact()
		{
		}
		
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HRID", DbType="VarChar(50) NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public string HRID
		{
			get
			{
				return this._HRID;
			}
			set
			{
				if ((this._HRID != value))
				{
					this.SendPropertyChanging();
					this._HRID = value;
					this.SendPropertyChanged("HRID");
				}
			}
		}
		
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SecondaryHRID", DbType="VarChar(50) NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public string SecondaryHRID
		{
			get
			{
				return this._SecondaryHRID;
			}
			set
			{
				if ((this._SecondaryHRID != value))
				{
					this.SendPropertyChanging();
					this._SecondaryHRID = value;
					this.SendPropertyChanged("SecondaryHRID");
				}
			}
		}
		
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Sequence", DbType="Int NOT NULL")]
		public int Sequence
		{
			get
			{
				return this._Sequence;
			}
			set
			{
				if ((this._Sequence != value))
				{
					this.SendPropertyChanging();
					this._Sequence = value;
					this.SendPropertyChanged("Sequence");
				}
			}
		}

		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
