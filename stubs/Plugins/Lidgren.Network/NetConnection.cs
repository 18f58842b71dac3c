// Stand-in for Lidgren's NetConnection, over TCP instead of UDP: a stream of frames [int32 length][byte kind][bytes]
// read on a background thread and handed to a receiver. Kind 0 carries a message; 1 and 2 are the ping and pong that
// measure AverageRoundtripTime. When the link ends the receiver gets a StatusChanged message (status byte, reason).
using System;
using System.Buffers.Binary;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace Lidgren.Network
{
	public sealed class NetConnection
	{
		const byte DataFrame = 0;
		const byte PingFrame = 1;
		const byte PongFrame = 2;
		const int MaxFrameBytes = 64 * 1024 * 1024;
		const long PingIntervalMs = 1000;

		readonly Action<NetIncomingMessage> receiver;
		readonly object writeLock = new object();
		readonly Stopwatch clock = Stopwatch.StartNew();
		TcpClient client;
		NetworkStream stream;
		long lastPingMs = -PingIntervalMs;
		int closed;
		bool measured;
		float roundtrip;

		NetConnection(Action<NetIncomingMessage> receiver)
		{
			this.receiver = receiver;
		}

		public NetConnectionStatus Status { get; private set; }

		// seconds; 0 until the first pong comes back
		public float AverageRoundtripTime { get { return roundtrip; } }

		// Connects on a background thread, sends the hail as the first message and a first ping, then reads.
		public static NetConnection Connect(string host, int port, NetOutgoingMessage hail, Action<NetIncomingMessage> receiver)
		{
			NetConnection connection = new NetConnection(receiver);
			connection.Status = NetConnectionStatus.InitiatedConnect;
			Thread thread = new Thread(delegate()
			{
				TcpClient tcp = new TcpClient();
				try
				{
					tcp.NoDelay = true;
					tcp.Connect(host, port);
				}
				catch (Exception e)
				{
					tcp.Dispose();
					connection.Close("Failed to connect: " + e.Message);
					return;
				}
				lock (connection.writeLock)
				{
					if (connection.closed != 0)
					{
						tcp.Dispose();
						return;
					}
					connection.client = tcp;
					connection.stream = tcp.GetStream();
					connection.Status = NetConnectionStatus.Connected;
				}
				connection.SendMessage(hail);
				connection.Heartbeat();
				connection.ReadLoop();
			});
			thread.IsBackground = true;
			thread.Start();
			return connection;
		}

		// Takes over a socket accepted by a listener and starts reading it.
		public static NetConnection Accept(TcpClient tcp, Action<NetIncomingMessage> receiver)
		{
			NetConnection connection = new NetConnection(receiver);
			tcp.NoDelay = true;
			connection.client = tcp;
			connection.stream = tcp.GetStream();
			connection.Status = NetConnectionStatus.Connected;
			Thread thread = new Thread(connection.ReadLoop);
			thread.IsBackground = true;
			thread.Start();
			return connection;
		}

		public NetSendResult SendMessage(NetOutgoingMessage message)
		{
			return SendFrame(DataFrame, message.Data, message.LengthBytes);
		}

		// Sends a ping when the last one is a second old; the owner calls it regularly.
		public void Heartbeat()
		{
			long now = clock.ElapsedMilliseconds;
			if (now - lastPingMs < PingIntervalMs)
				return;
			lastPingMs = now;
			byte[] stamp = new byte[8];
			BinaryPrimitives.WriteInt64LittleEndian(stamp, Stopwatch.GetTimestamp());
			SendFrame(PingFrame, stamp, stamp.Length);
		}

		// Ends the link: the receiver hears StatusChanged with this reason at once; what was sent before still arrives.
		public void Disconnect(string reason)
		{
			Close(reason);
			lock (writeLock)
			{
				try
				{
					Socket socket = client == null ? null : client.Client;
					if (socket != null)
						socket.Shutdown(SocketShutdown.Send);
				}
				catch (SocketException)
				{
				}
				catch (ObjectDisposedException)
				{
				}
			}
		}

		NetSendResult SendFrame(byte kind, byte[] payload, int count)
		{
			byte[] frame = new byte[5 + count];
			BinaryPrimitives.WriteInt32LittleEndian(frame, 1 + count);
			frame[4] = kind;
			Buffer.BlockCopy(payload, 0, frame, 5, count);
			lock (writeLock)
			{
				if (stream == null || closed != 0)
					return NetSendResult.FailedNotConnected;
				try
				{
					stream.Write(frame, 0, frame.Length);
				}
				catch (IOException)
				{
					return NetSendResult.FailedNotConnected;
				}
				catch (ObjectDisposedException)
				{
					return NetSendResult.FailedNotConnected;
				}
			}
			return NetSendResult.Sent;
		}

		void ReadLoop()
		{
			string reason = "Connection closed";
			byte[] header = new byte[5];
			try
			{
				while (true)
				{
					stream.ReadExactly(header, 0, header.Length);
					int length = BinaryPrimitives.ReadInt32LittleEndian(header);
					if (length < 1 || length > MaxFrameBytes)
					{
						reason = "Bad frame";
						break;
					}
					byte[] payload = new byte[length - 1];
					stream.ReadExactly(payload, 0, payload.Length);
					if (header[4] == PingFrame)
						SendFrame(PongFrame, payload, payload.Length);
					else if (header[4] == PongFrame)
						Measure(payload);
					else if (closed == 0)
						receiver(new NetIncomingMessage(payload, NetIncomingMessageType.Data, this));
				}
			}
			catch (IOException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
			Close(reason);
			lock (writeLock)
			{
				client.Dispose();
			}
		}

		void Measure(byte[] stamp)
		{
			if (stamp.Length != 8)
				return;
			float seconds = (float)(Stopwatch.GetTimestamp() - BinaryPrimitives.ReadInt64LittleEndian(stamp)) / Stopwatch.Frequency;
			roundtrip = measured ? roundtrip * 0.7f + seconds * 0.3f : seconds;
			measured = true;
		}

		void Close(string reason)
		{
			if (Interlocked.Exchange(ref closed, 1) != 0)
				return;
			Status = NetConnectionStatus.Disconnected;
			NetOutgoingMessage status = new NetOutgoingMessage();
			status.Write((byte)NetConnectionStatus.Disconnected);
			status.Write(reason);
			byte[] bytes = new byte[status.LengthBytes];
			Buffer.BlockCopy(status.Data, 0, bytes, 0, bytes.Length);
			receiver(new NetIncomingMessage(bytes, NetIncomingMessageType.StatusChanged, this));
		}
	}
}
