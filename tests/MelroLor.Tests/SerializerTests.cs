/*
 * Writes values with the game's PNet serializers into a Lidgren message, copies its used bytes
 * into an incoming message and reads them back in the same order. The first test checks the round
 * trips and that reading ends exactly at the last byte. The second feeds an oversized count and a
 * negative one and checks that the collections hold only what the remaining bytes can give.
 */
using System;
using System.Collections.Generic;
using Lidgren.Network;
using PNet;
using Xunit;

public class SerializerTests
{
	static NetIncomingMessage Received(NetOutgoingMessage sent)
	{
		// Data can be longer than what was written, so only LengthBytes are copied and reads end
		// at the real end.
		byte[] bytes = new byte[sent.LengthBytes];
		Array.Copy(sent.Data, bytes, bytes.Length);
		return new NetIncomingMessage(bytes);
	}

	[Fact]
	public void GameSerializersReadBackWhatTheyWrite()
	{
		NetOutgoingMessage sent = new NetOutgoingMessage();
		new LongSerializer(1234567890123L).OnSerialize(sent);
		new UIntSerializer(4000000000u).OnSerialize(sent);
		new StringDictionarySerializer(new Dictionary<string, string> { { "Configs/strings.xml", "d41d8" } }).OnSerialize(sent);
		new StringListSerializer(new List<string> { "BuildGoldMine", "1", "99" }).OnSerialize(sent);

		NetIncomingMessage received = Received(sent);
		Assert.Equal(1234567890123L, LongSerializer.Deserialize(received));
		Assert.Equal(4000000000u, UIntSerializer.Deserialize(received));
		StringDictionarySerializer hashes = new StringDictionarySerializer();
		hashes.OnDeserialize(received);
		Assert.Equal("d41d8", hashes.dictionary["Configs/strings.xml"]);
		StringListSerializer quests = new StringListSerializer();
		quests.OnDeserialize(received);
		Assert.Equal(new List<string> { "BuildGoldMine", "1", "99" }, quests.list);
		// Nothing is left unread: the four readers consume exactly what the writers wrote.
		Assert.Equal(received.LengthBytes, received.PositionInBytes);
	}

	[Fact]
	public void CollectionCountsAreClampedToWhatTheBytesLeftCanHold()
	{
		NetOutgoingMessage sent = new NetOutgoingMessage();
		// A count of 1000000 with only four strings after it: the list reads 4, and the
		// dictionary's pairs all share one key, so a single entry is left.
		sent.Write(1000000);
		for (int i = 0; i < 4; i++)
			sent.Write("");

		StringDictionarySerializer dictionary = new StringDictionarySerializer();
		dictionary.OnDeserialize(Received(sent));
		Assert.Single(dictionary.dictionary);

		StringListSerializer list = new StringListSerializer();
		list.OnDeserialize(Received(sent));
		Assert.Equal(4, list.list.Count);

		NetOutgoingMessage negative = new NetOutgoingMessage();
		negative.Write(-5);
		// A negative count reads as empty; the instance is reused, so its earlier entry must be
		// gone.
		dictionary.OnDeserialize(Received(negative));
		Assert.Empty(dictionary.dictionary);
	}
}
