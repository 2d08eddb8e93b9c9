/*
 * Reads a colour device's statistics over SNMP by handing supply and counter loading to a
 * XeroxDefaultModel engine built on the same PrinterDevice, then editing what the engine produced.
 * Capability flags are set to true without querying the device. After the engine fills
 * CountersList, scan and fax counters are dropped and read again from vendor OIDs, but only when
 * GetSubUnit finds a scanner row in the device table. The scanner row's index is spliced into the
 * scan OIDs. Supplies get a colourant value from keywords in their descriptions, so both load
 * methods depend on the engine running first.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels;

public class XeroxColor560 : XeroxStatistics
{
	/// <summary>
	/// Built in the constructor on the same PrinterDevice; both load methods call it first and then
	/// edit the lists it filled on that shared device.
	/// </summary>
	private XeroxDefaultModel _engine;

	public XeroxColor560(PrinterDevice printerDevice)
	{
		base.printerDevice = printerDevice;
		AgentSDK.Log.Debug($"Reading => {base.printerDevice.Manufacturer}, {base.printerDevice.Model}, {base.printerDevice.IpAddressResolved}");
		_engine = new XeroxDefaultModel(base.printerDevice);
	}

	public override void GetIsColor()
	{
		base.printerDevice.IsColor = true;
	}

	public override void GetIsCopier()
	{
		base.printerDevice.IsCopier = true;
	}

	public override void GetIsDuplex()
	{
		base.printerDevice.IsDuplex = true;
	}

	public override void GetIsFax()
	{
		base.printerDevice.IsFax = true;
	}

	public override void GetIsScan()
	{
		base.printerDevice.IsScan = true;
	}

	public override string GetSerialNumber()
	{
		// There is no catch here, so any exception from the read or from ToString reaches the
		// caller.
		return SnmpHelper.GetResponse(".1.3.6.1.2.1.43.8.2.1.17.1.1", base.printerDevice).ToString();
	}

	public override void LoadSuppliesList()
	{
		_engine.LoadSuppliesList();
		// Relies on _engine having filled printerDevice.SuppliesList first. Each colour check is independent,
		// so a description naming two colours keeps the last match in the order black, yellow,
		// magenta, cyan.
		foreach (Supply supplies in base.printerDevice.SuppliesList)
		{
			if (supplies.Description.ToLower().Contains("black"))
			{
				supplies.ColorantValue = "Black";
			}
			if (supplies.Description.ToLower().Contains("yellow"))
			{
				supplies.ColorantValue = "yellow";
			}
			if (supplies.Description.ToLower().Contains("magenta"))
			{
				supplies.ColorantValue = "magenta";
			}
			if (supplies.Description.ToLower().Contains("cyan"))
			{
				supplies.ColorantValue = "cyan";
			}
		}
	}

	public override void LoadCountersList()
	{
		_engine.LoadCountersList();
		// ToList takes a copy, so Remove can change CountersList without altering the sequence
		// being enumerated.
		foreach (Counter item in base.printerDevice.CountersList.ToList())
		{
			// Drops every scan and fax counter the engine produced. The only scan and fax counters
			// left are the ones read below, and there are none when no scanner row is found.
			if (item.Type.Equals(CounterType.SCAN_BN) || item.Type.Equals(CounterType.SCAN_Color) || item.Type.Equals(CounterType.FAX_BN) || item.Type.Equals(CounterType.FAX_Color) || item.Type.Equals(CounterType.TotalFaxes))
			{
				base.printerDevice.CountersList.Remove(item);
			}
		}
		string scanUnit = string.Empty;
		string[] subUnit = GetSubUnit("1.3.6.1.2.1.25.3.2.1.3");
		// GetSubUnit leaves a slot empty when no description matched, so scan and fax counters
		// are added only when a scanner sub-unit was found.
		if (subUnit[3] != null && subUnit[3].Length > 0)
		{
			scanUnit = subUnit[3];
		}
		if (scanUnit.Length > 0)
		{
			Counter scanMonoCounter = new Counter(CounterType.SCAN_BN);
			// The scanner row index sits between the table prefix and a fixed suffix; scanner
			// index 5 reads ...6.5.20.21.
			scanMonoCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + scanUnit + ".20.21", base.printerDevice);
			// Only Total carries the count; the mono and colour parts are zeroed.
			scanMonoCounter.Color = (scanMonoCounter.Mono = 0);
			Statistic.AddCounter(base.printerDevice, scanMonoCounter);
			Counter scanColorCounter = new Counter(CounterType.SCAN_Color);
			scanColorCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + scanUnit + ".20.66", base.printerDevice);
			scanColorCounter.Color = (scanColorCounter.Mono = 0);
			Statistic.AddCounter(base.printerDevice, scanColorCounter);
			Counter faxMonoCounter = new Counter(CounterType.FAX_BN);
			// Fax counters use the fixed row 102 rather than a sub-unit index, yet they are read
			// only inside the scanner check.
			faxMonoCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.102.20.11", base.printerDevice);
			faxMonoCounter.Color = (faxMonoCounter.Mono = 0);
			Statistic.AddCounter(base.printerDevice, faxMonoCounter);
			Counter faxColorCounter = new Counter(CounterType.FAX_Color);
			faxColorCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.102.20.12", base.printerDevice);
			faxColorCounter.Color = (faxColorCounter.Mono = 0);
			Statistic.AddCounter(base.printerDevice, faxColorCounter);
			Counter totalFaxesCounter = new Counter(CounterType.TotalFaxes);
			totalFaxesCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.102.20.23", base.printerDevice);
			totalFaxesCounter.Color = (totalFaxesCounter.Mono = 0);
			Statistic.AddCounter(base.printerDevice, totalFaxesCounter);
		}
	}

	/// <summary>
	/// Walks the SNMP table under hrDesc with GetNext until the returned OID leaves the base
	/// prefix. Each row's last arc is its index, and the row description is matched by keyword.
	/// Returns five slots: 0 copy, 1 fax, 2 internet fax, 3 scanner, 4 other fax; empty means not
	/// found.
	/// </summary>
	private string[] GetSubUnit(string hrDesc)
	{
		string baseOid = hrDesc;
		string description = string.Empty;
		string[] subUnits = new string[5] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
		int index = 0;
		Dictionary<int, string> descriptions = new Dictionary<int, string>();
		while (true)
		{
			try
			{
				SnmpHelper.GetNextResponse(ref hrDesc, base.printerDevice);
				// Compares against the base OID with its last arc cut off
				// ("1.3.6.1.2.1.25.3.2.1"), so the walk ends only when the returned OID no longer
				// contains that shorter prefix.
				if (hrDesc.IndexOf(baseOid.Substring(0, baseOid.LastIndexOf("."))) == -1)
				{
					break;
				}
				// Last arc becomes the row index: for "1.3.6.1.2.1.25.3.2.1.3.5" the text up to
				// the last dot is replaced away, leaving ".5", and dropping the dot gives 5. A
				// non-numeric arc throws and ends the walk.
				index = Convert.ToInt32(hrDesc.Replace(hrDesc.Substring(0, hrDesc.LastIndexOf(".")), "").Remove(0, 1));
			}
			catch
			{
				break;
			}
			try
			{
				// Index 0 skips the read, so description keeps the previous row's value.
				if (index != 0)
				{
					// The returned OID may or may not start with a dot; stripping it means exactly
					// one dot is prefixed for the GET.
					if (hrDesc[0] == '.')
					{
						hrDesc = hrDesc.Remove(0, 1);
					}
					description = SnmpHelper.GetResponse("." + hrDesc, base.printerDevice).ToString();
				}
			}
			catch
			{
				// A failed read nulls hrDesc, so this row is not recorded.
				hrDesc = null;
			}
			try
			{
				if (hrDesc != null)
				{
					// Dictionary.Add throws on a repeated index, and the catch turns that into the
					// end of the walk.
					descriptions.Add(index, description);
				}
			}
			catch
			{
				break;
			}
		}
		// Keywords are tested in the order copy, scanner, fax, internet fax, and the first match
		// picks a row's slot. When several rows match the same slot, the last one enumerated wins.
		foreach (KeyValuePair<int, string> item in descriptions)
		{
			if (item.Value.ToLower().IndexOf("copy") > -1)
			{
				subUnits[0] = item.Key.ToString();
			}
			else if (item.Value.ToLower().IndexOf("scann") > -1)
			{
				subUnits[3] = item.Key.ToString();
			}
			else if (item.Value.ToLower().IndexOf("fax") > -1 && item.Value.ToLower().IndexOf("internet") == -1)
			{
				subUnits[1] = item.Key.ToString();
			}
			else if (item.Value.ToLower().IndexOf("fax") > -1 && item.Value.ToLower().IndexOf("internet") > -1)
			{
				subUnits[2] = item.Key.ToString();
			}
			else if (item.Value.ToLower().IndexOf("fax") > -1)
			{
				subUnits[4] = item.Key.ToString();
			}
		}
		return subUnits;
	}
}
