/*
 * Holds two static lookup tables that map OPT and Channel enum values to ChannelInfo records
 * carrying a code and optional suffix, symbol, channel and payment flags. Get reads an entry
 * directly by key, so every enum value that is looked up needs an entry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.belranex.unity
{
	public class ChineseAndroid
	{
		/// <summary>
		/// Default is the code of the OPT.Default entry and TripleMix that of the Channel.Null
		/// entry.
		/// </summary>
		public const string Default = "X0000000";
		public const string TripleMix = "80000000";
		public const string EGame = "10000000";
		public const string MultipleMixSymbol = "MultipleMix";
		public const string OnlinePaySymbol = "OnlinePay";

		/// <summary>
		/// The collection initializer adds with Dictionary.Add, so a repeated key throws while the
		/// class initializes and the whole type becomes unusable.
		/// </summary>
		public static Dictionary<OPT, ChannelInfo> opts = new Dictionary<OPT, ChannelInfo>()
		{
			{ OPT.Default,		new ChannelInfo(){code = Default}},
			{ OPT.ChinaTelecom,	new ChannelInfo(){code = "X0010000",	suffix = "egame",	symbol="ChinaTelecom"}},
			{ OPT.ChinaUnicom,	new ChannelInfo(){code = "X0010010",	symbol="ChinaUnicom"}},
			{ OPT.ChinaMobile,	new ChannelInfo(){code = "X0010086",	symbol="ChinaMobile"}},
			{ OPT.NoReduce,		new ChannelInfo(){code = "X0010087",		symbol="ChinaMobile;MM"}},
		};

		/// <summary>
		/// Several channels share a suffix and symbol and differ only in code and channel;
		/// properties not set here keep the values ChannelInfo starts with.
		/// </summary>
		public static Dictionary<Channel, ChannelInfo> channels = new Dictionary<Channel, ChannelInfo>()
		{
			{ Channel.Null,				new ChannelInfo(){code = TripleMix}},
			{ Channel.Mi,				new ChannelInfo(){code = "80001021",			suffix = "mi",					symbol = "Mi",		onlinepay = true}},
			{ Channel.QH360,			new ChannelInfo(){code = "80011046",			suffix = "qh360",				symbol = "QH360",	onlinepay = true}},
			{ Channel.Tencent1049,		new ChannelInfo(){code = "80011049",	suffix = "tencent"}},
			{ Channel.Tencent1148,		new ChannelInfo(){code = "80011148",	suffix = "tencent"}},
			{ Channel.Tencent230,		new ChannelInfo(){code = "80020230",	suffix = "tencent"}},
			{ Channel.Baidu,			new ChannelInfo(){code = "80010082",			suffix = "baidu",	symbol = "Baidu",	channel = "13744",	onlinepay = false}},
			{ Channel.Baidu_HY_2014,	new ChannelInfo(){code = "80010142",	suffix = "baidu",	symbol = "Baidu",	channel = "14076",	onlinepay = false}},
			{ Channel.Baidu_HY_2015,	new ChannelInfo(){code = "80001006",	suffix = "baidu",	symbol = "Baidu",	channel = "12999",	onlinepay = false}},
			{ Channel.Baidu_HY_2015_11,	new ChannelInfo(){code = "80010251",	suffix = "baidu",	symbol = "Baidu",	channel = "14146",	onlinepay = false}},
			{ Channel.Lenovo1024,		new ChannelInfo(){code = "80001024",	suffix = "lenovo"}},
			{ Channel.Lenovo_0122,		new ChannelInfo(){code = "80010122",	suffix = "lenovo"}},
			{ Channel.JinLi1117,		new ChannelInfo(){code = "80011117",		suffix = "jl"}},
			{ Channel.JinLi281,			new ChannelInfo(){code = "80010281",		suffix = "jl"}},
			{ Channel.OPPO,				new ChannelInfo(){code = "80010141",			suffix = "nearme.gamecenter",	symbol="OPPO",		onlinepay = true}},
			{ Channel.Vivo,				new ChannelInfo(){code = "80020136",			suffix = "vivo"}},
			{ Channel.HuaWei,			new ChannelInfo(){code = "80001002",		suffix = "hw"}},
			{ Channel.Kupai,			new ChannelInfo(){code = "80001017",			suffix = "coolpad"}},
			{ Channel.ZhongXing,		new ChannelInfo(){code = "80010088"}},
			{ Channel.UC,				new ChannelInfo(){code = "80011044",			suffix = "uc",			symbol="UC",		smspay8 = false, icon = true, onlinepay = true}},
		};

		public static ChannelInfo Get(OPT opt)
		{
			// Indexing throws KeyNotFoundException for an OPT value without an entry rather than
			// returning a default.
			return opts[opt];
		}

		public static ChannelInfo Get(Channel channel)
		{
			// The same lookup rule as the OPT overload, over the channels table.
			return channels[channel];
		}
	}
}
