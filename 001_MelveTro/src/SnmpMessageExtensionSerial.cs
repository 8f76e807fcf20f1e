/*
 * Tracks SNMP get requests whose replies arrive separately from their sending, all through one
 * shared manager. GetOverlappedV2 and GetOverlappedV3 build a request context and register it with
 * SNMPOverlappedResponseManager.Instance, which stores the job under its request id and queues
 * that id as unsent. Callers take encoded request bytes from GetNextSendableJobData and pass
 * received bytes to ParseSNMP_AndProcessIfPossible, which matches a reply to its job by message
 * id. A background worker expires overdue jobs and runs the send, response and timeout callbacks
 * from a queue on its own thread. Recv is a separate blocking receive that checks one reply
 * against an expected id.
 */
using System;
using System.Collections.Generic;
using Lextm.SharpSnmpLib;

using Lextm.SharpSnmpLib.Messaging;
using System.Net;
using Lextm.SharpSnmpLib.Security;
using System.Net.Sockets;     

namespace MelveTro
{
	public static class SnmpMessageExtensionSerial
	{
		public static readonly long RequestIDOffset = 100000;

		/// <summary>
		/// Adds 100000 to the next id from Messenger.NextRequestId and casts the long sum to int,
		/// which wraps past int.MaxValue in an unchecked context. Example: a counter value of 42
		/// gives request id 100042.
		/// </summary>
		public static int MessengerNextOffsettedRequestId
		{
			get
			{
				return (int)(Messenger.NextRequestId + RequestIDOffset);
			}
		}

		/// <summary>
		/// Holds per-request caller settings: the reply and timeout callbacks, an object passed
		/// through to them via the context, and a timeout in milliseconds.
		/// </summary>
		public class SNMPOverlappedResponseParams
		{
			public SNMPOverlappedResponseManager.SNMPJobBase<SNMPOverlappedResponseParamsContext>.ResponseCallback ResponseFunc { get; set; }

			/// <summary>
			/// The timeout check uses a strict greater-than, so a job expires only once more than
			/// ReqTimeout ms have passed since its send stamp.
			/// </summary>
			public int ReqTimeout { get; set; } = 15000;

			public object GetResponseCallbackOptionalParam { get; set; }

			public SNMPOverlappedResponseManager.SNMPJobBase<SNMPOverlappedResponseParamsContext>.JobCallback ResponseTimeoutFunc { get; set; }

			private List<ISNMP> Fields { get; set; }

		}

		/// <summary>
		/// Represents one registered request: the request message, the fields asked for, the caller
		/// settings, a user registry, and the id under which the manager stores the job.
		/// </summary>
		public class SNMPOverlappedResponseParamsContext
		{
			public GetRequestMessage Request { get; set; }
			public List<ISNMP> Fields { get; set; }
			public SNMPOverlappedResponseParams ResponseParameters { get; set; }
			public UserRegistry Registry { get; set; }
			public int RequestID { get; set; }
			/// <summary>
			/// This reads through ResponseParameters, so it throws NullReferenceException while
			/// ResponseParameters is null.
			/// </summary>
			public object GetResponseCallbackOptionalParam { get { return ResponseParameters.GetResponseCallbackOptionalParam; } }

		}

		/// <summary>
		/// Adapts a context to the manager's job model. The id, timeout and the response and
		/// timeout callbacks are all read from the context on each access, so later changes to its
		/// parameters take effect. SendFunc is not mapped, so OnSend does nothing unless a caller
		/// sets it on the job.
		/// </summary>
		public class SNMPOverlappedResponseParamsContextAsJob : SNMPOverlappedResponseManager.SNMPJobBase<SNMPOverlappedResponseParamsContext>
		{
			public override int RequestID
			{
				get
				{
					return Context.RequestID;
				}
			}

			public override int RespondTimeoutTime
			{
				get
				{
					return Context.ResponseParameters.ReqTimeout;
				}
			}

			public override SNMPOverlappedResponseManager.SNMPJobBase<SNMPOverlappedResponseParamsContext>.JobCallback TimeoutFunc
			{
				get
				{
					return Context.ResponseParameters.ResponseTimeoutFunc;
				}
			}

			public override SNMPOverlappedResponseManager.SNMPJobBase<SNMPOverlappedResponseParamsContext>.ResponseCallback RespondFunc
			{
				get
				{
					return Context.ResponseParameters.ResponseFunc;
				}
			}

			/// <summary>
			/// Encodes the request with ToBytes. If that throws, including when Request is null,
			/// the job yields null bytes.
			/// </summary>
			public override byte[] GetSendData()
			{
				try
				{
					return Context.Request.ToBytes();
				}
				catch (Exception exc)
				{
				}
				return null;
			}


			public SNMPOverlappedResponseParamsContextAsJob(SNMPOverlappedResponseParamsContext context)
			{
				Context = context;
			}
		}

		/// <summary>
		/// A single shared manager. The requests dictionary holds every tracked job by id,
		/// requestNotSentYetQueue orders the ids not yet handed out, and jobsToExecuteQueue carries
		/// job/state pairs to the worker. Dictionary access is taken under _lock, while the two
		/// concurrent queues are also read without it in fast-path checks.
		/// </summary>
		public class SNMPOverlappedResponseManager : IDisposable
		{
			private static SNMPOverlappedResponseManager instance = null;

			/// <summary>
			/// The manager is created on first access, and its constructor stores itself in
			/// instance, which is why the result of new is not kept here. After Dispose sets
			/// instance to null, the next access builds a fresh manager with a new worker.
			/// </summary>
			public static SNMPOverlappedResponseManager Instance
			{
				get
				{
					if (instance == null)
						new SNMPOverlappedResponseManager();
					return instance;
				}
			}


			/// <summary>
			/// Clear replaces this registry with an empty one, which forgets every V3 user added
			/// earlier.
			/// </summary>
			public UserRegistry DefaultSNMPUserRegistry { get; set; } = new UserRegistry();


			protected static bool EnableEventLog = false;

			/// <summary>
			/// One lock object is shared by all manager instances. It is taken re-entrantly, since
			/// AddJob(context) calls AddJob(job) while already holding it.
			/// </summary>
			protected static object _lock = new object();

			private System.ComponentModel.BackgroundWorker threadJobExecution;

			private System.Collections.Concurrent.ConcurrentQueue<int> requestNotSentYetQueue = new System.Collections.Concurrent.ConcurrentQueue<int>();

			private Dictionary<int, SNMPJobAbstract> requests = new Dictionary<int, SNMPJobAbstract>();

			private System.Collections.Concurrent.ConcurrentQueue<Tuple<SNMPJobAbstract, SNMPJobAbstract.JobState>> jobsToExecuteQueue = new System.Collections.Concurrent.ConcurrentQueue<Tuple<SNMPJobAbstract, SNMPJobAbstract.JobState>>();

			/// <summary>
			/// A second construction returns at once without starting a worker, so only the first
			/// registered manager runs the executor loop.
			/// </summary>
			protected SNMPOverlappedResponseManager()
			{
				if (instance != null)
					return;
				instance = this;
				threadJobExecution = new System.ComponentModel.BackgroundWorker();
				threadJobExecution.WorkerSupportsCancellation = true;
				threadJobExecution.DoWork += ThreadJobExecution_DoWork;
				threadJobExecution.RunWorkerAsync();
			}

			/// <summary>
			/// Runs the executor loop until CancelAsync is requested. Each pass first expires
			/// overdue jobs, then runs at most one queued callback, and sleeps 1 ms only when the
			/// queue is empty, so a backlog drains without pauses. Callback exceptions are caught
			/// here as well as inside the job classes, so a failing callback does not stop the
			/// loop.
			/// </summary>
			private void ThreadJobExecution_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
			{
				var bw = (System.ComponentModel.BackgroundWorker)sender;

				System.Threading.Thread.CurrentThread.Name = "SNMP-ORMgr Executor";

				var tmrExecutionTimer = new System.Diagnostics.Stopwatch();
				string logReport = String.Empty;
				while (!bw.CancellationPending)
				{
					Instance.FindAndRemoveTimeoutedJob();

					Tuple<SNMPJobAbstract, SNMPJobAbstract.JobState> next = null;
					if (jobsToExecuteQueue.TryDequeue(out next))
					{
						// The state queued with the job, not its state now: a reply can arrive
						// before the worker takes the job's Sent entry.
						var nextJob = next.Item1;
						switch (next.Item2)
						{
							// NotSent entries are dequeued and dropped; none of the code here
							// queues this state.
							case SNMPJobAbstract.JobState.NotSent:
								break;
							case SNMPJobAbstract.JobState.Sent:
								if (EnableEventLog) String.Format("SNMPOverlappedResponseManager.Executor {0} MsgID {1}.OnSend , real send delay was {2:0.000} msec", nextJob.RequestID, nextJob.GetType().Name, nextJob.GetSendDelay.TotalMilliseconds);
								try
								{
									if (EnableEventLog) tmrExecutionTimer.Restart();
									nextJob.OnSend();
								}
								catch (Exception exc)
								{

								}
								break;
							case SNMPJobAbstract.JobState.Timeouted:
								var hasUTCSendTimestamp = nextJob.SendTimestampUTC.HasValue;
								try
								{
									if (EnableEventLog) tmrExecutionTimer.Restart();
									nextJob.OnTimeout();
								}
								catch (Exception exc)
								{

								}
								break;
							case SNMPJobAbstract.JobState.HasResponse:
								if (EnableEventLog) String.Format("SNMPOverlappedResponseManager.Executor {0} MsgID {1}.OnResponse with snmp result, response arrived in {2:0.000} msec", nextJob.RequestID, nextJob.GetType().Name, nextJob.GetSendRespondDelay.TotalMilliseconds);
								try
								{
									if (EnableEventLog) tmrExecutionTimer.Restart();
									// ResponseData was set together with the HasResponse state
									// under the lock in ParseSNMP_AndProcessIfPossible, before
									// this entry was queued.
									nextJob.OnResponse(nextJob.ResponseData);
								}
								catch (Exception exc)
								{

								}
								break;
							default:
								break;
						}
					}
					if (jobsToExecuteQueue.IsEmpty)
						System.Threading.Thread.Sleep(1);
				}
			}

			/// <summary>
			/// Registers a context only once. A second context whose RequestID is already tracked
			/// is ignored without error, and its V3 user is not added.
			/// </summary>
			public void AddJob(SNMPOverlappedResponseParamsContext context)
			{
				lock (_lock)
				{
					if (!requests.ContainsKey(context.RequestID))
					{
						// Replies are parsed with this registry, so the V3 user of each job added
						// is kept in it for decoding later replies.
						if (context.Request != null && context.Request.Version == VersionCode.V3)
							DefaultSNMPUserRegistry.Add(context.Request.Parameters.UserName, context.Request.Privacy);
						AddJob(new SNMPOverlappedResponseParamsContextAsJob(context));
					}
				}
			}

			/// <summary>
			/// Stamps the creation time and queues the id for sending. Duplicate ids are dropped
			/// silently, and the void return gives the caller no sign of whether the job was
			/// accepted.
			/// </summary>
			public void AddJob(SNMPJobAbstract job)
			{
				lock (_lock)
				{
					if (!requests.ContainsKey(job.RequestID))
					{
						job.CreateTimestampUTC = DateTime.UtcNow;
						requests.Add(job.RequestID, job);
						requestNotSentYetQueue.Enqueue(job.RequestID);
					}

				}
			}

			/// <summary>
			/// Looks up a job without removing it, returning null when the id is not tracked.
			/// </summary>
			public SNMPJobAbstract AnyJob(int responseID, bool debug = false)
			{
				lock (_lock)
				{
					if (requests.ContainsKey(responseID))
						return requests[responseID];
				}
				return null;
			}

			/// <summary>
			/// Removes and returns a job without running any callback. If the job was not yet sent,
			/// its id stays in the unsent queue, and GetNextSendableJobData later dequeues that id
			/// and returns null for it.
			/// </summary>
			public SNMPJobAbstract KillJob(int responseID)
			{
				lock (_lock)
				{
					if (requests.ContainsKey(responseID))
					{
						var job = requests[responseID];
						requests.Remove(responseID);
						return job;
					}
				}
				return null;
			}

			/// <summary>
			/// Hands out one request per call, in queue order: it dequeues an id, gets the job's
			/// bytes, stamps SendTimestampUTC (which starts the timeout clock) and queues the Sent
			/// callback. It returns null when the queue is empty, when the job was removed, or when
			/// the job produced no bytes, so a null result does not mean nothing is left to send.
			/// </summary>
			public byte[] GetNextSendableJobData()
			{
				// This unlocked check is repeated under the lock, because another thread may empty
				// the queue in between.
				if (requestNotSentYetQueue.IsEmpty)
					return null;

				lock (_lock)
				{
					if (requestNotSentYetQueue.IsEmpty)
						return null;
					byte[] result = null;
					int nextRequestID = 0;
					if (requestNotSentYetQueue.TryDequeue(out nextRequestID))
					{
						var nextJob = AnyJob(nextRequestID);
						if (nextJob != null)
						{
							result = nextJob.GetSendData();
							nextJob.SendTimestampUTC = DateTime.UtcNow;
							nextJob.State = SNMPJobAbstract.JobState.Sent;
							jobsToExecuteQueue.Enqueue(Tuple.Create(nextJob, nextJob.State));
						}
					}
					return result;
				}
			}

			/// <summary>
			/// Drops all jobs and all pending callbacks without running any of them.
			/// </summary>
			public void Clear()
			{
				lock (_lock)
				{
					ClearJobsToExecuteQueue();
					ClearRequestNotSentYetQueue();
					requests.Clear();
					DefaultSNMPUserRegistry = new UserRegistry();
				}
			}

			protected void ClearRequestNotSentYetQueue()
			{
				lock (_lock)
				{
					int tmp = 0;
					while (!requestNotSentYetQueue.IsEmpty)
					{
						requestNotSentYetQueue.TryDequeue(out tmp);
					}
				}
			}

			protected void ClearJobsToExecuteQueue()
			{
				lock (_lock)
				{
					while (!jobsToExecuteQueue.IsEmpty)
					{
						Tuple<SNMPJobAbstract, SNMPJobAbstract.JobState> job;
						jobsToExecuteQueue.TryDequeue(out job);
					}
				}
			}

			/// <summary>
			/// Cancels queued-but-unsent jobs without timeout callbacks and returns how many were
			/// still tracked. The local array named requests shadows the field, hence this.requests
			/// below. Example: unsent ids 7 and 8, with 8 already killed, give 1, and both ids
			/// leave the queue.
			/// </summary>
			public int RemoveAllUnsentJobs()
			{
				var result = 0;
				lock (_lock)
				{
					result = 0;
					var requests = requestNotSentYetQueue.ToArray();
					ClearRequestNotSentYetQueue();
					foreach (var req in requests)
					{
						if (this.requests.ContainsKey(req))
						{
							this.requests.Remove(req);
							result++;
						}
					}
				}
				return result;
			}

			/// <summary>
			/// With includingNotSentOnes false, subtracts the unsent queue length from the number
			/// of tracked jobs. Example: 5 tracked with 2 unsent gives 3.
			/// </summary>
			public int CountJobsWaitingForResponse(bool includingNotSentOnes)
			{
				lock (_lock)
				{
					return includingNotSentOnes ? requests.Count : requests.Count - requestNotSentYetQueue.Count;
				}
			}

			public int CountJobsWaitingToBeSent()
			{
				lock (_lock)
				{
					return requestNotSentYetQueue.Count;
				}
			}

			/// <summary>
			/// Decodes a buffer that may hold several messages. It returns the job of the first
			/// GetResponse or Report message whose MessageId() matches a tracked id, which is the
			/// same key GetResponseOverlapped and GetOverlappedV3 set from request.MessageId(). It
			/// returns null when nothing matches or decoding throws. A null payload throws
			/// NullReferenceException, because Length is read before the try.
			/// </summary>
			public SNMPJobAbstract ParseSNMP_AndProcessIfPossible(byte[] payload)
			{
				lock (_lock)
				{
					var payloadLength = payload.Length;
					try
					{
						// Parsed with the registry that holds the V3 users of the context jobs added.
						var result = MessageFactory.ParseMessages(payload, 0, payloadLength, Instance.DefaultSNMPUserRegistry);
						var cnt = 0;
						foreach (var msg in result)
						{
							var code = msg.TypeCode();
							cnt++;
							switch (code)
							{
								case SnmpType.GetResponsePdu:
								case SnmpType.ReportPdu:
									var resp = msg.Pdu();

									var messageId = msg.MessageId();
									var job = AnyJob(messageId, true);
									if (job != null)
									{
										// The matched job leaves the dictionary at once, so a
										// duplicate reply finds nothing and the job can no longer
										// time out.
										if (!requests.Remove(messageId))
										{
											messageId = 0;
										}

										job.RespondTimestampUTC = DateTime.UtcNow;

										// Only an error status of 0 queues OnResponse. A reply
										// with any other status still removes and returns the job,
										// but no callback is queued for it.
										if (resp.ErrorStatus.ToInt32() == 0)
										{
											job.State = SNMPJobAbstract.JobState.HasResponse;
											job.ResponseData = resp.Variables;
											jobsToExecuteQueue.Enqueue(Tuple.Create(job, job.State));
										}
										// Returning here ends processing, so later messages in the
										// same payload are not examined.
										return job;
									}
									else
									{
										foreach (var item in msg.Variables())
										{
											if (item.Id.ToString() == "")
												break;
										}
									}
									break;
								default:
									break;
							}
						}
					}
					catch (Exception exc2)
					{
					}
					return null;
				}
			}

			/// <summary>
			/// Called by the worker on every pass. It removes each job whose time since
			/// SendTimestampUTC exceeds RespondTimeoutTime, marks it Timeouted, queues OnTimeout
			/// and counts it. Jobs not yet sent count as 0 ms elapsed, so waiting to be sent never
			/// times a job out. Example: a 15000 ms timeout and a send stamp 15001 ms ago expire
			/// the job, but 15000 ms does not.
			/// </summary>
			public int FindAndRemoveTimeoutedJob()
			{
				// An unlocked check skips the lock when nothing is tracked; it is repeated under
				// the lock.
				if (requests.Count == 0)
					return 0;

				lock (_lock)
				{
					if (requests.Count == 0)
						return 0;
					// Iterates over a copy of the keys, because entries are removed during the
					// loop.
					List<int> proc = new List<int>(requests.Keys);
					int result = 0;
					DateTime now = DateTime.UtcNow;
					foreach (var id in proc)
					{
						if (requests.ContainsKey(id))
						{
							var job = requests[id];
							double submitRspnTime = 0;
							if (!job.SendTimestampUTC.HasValue)
							{
								submitRspnTime = (now - job.CreateTimestampUTC.Value).TotalMilliseconds;
								submitRspnTime = 0;
							}
							else
								submitRspnTime = (now - job.SendTimestampUTC.Value).TotalMilliseconds;

							if (submitRspnTime > job.RespondTimeoutTime)
							{
								requests.Remove(id);
								result++;
								job.State = SNMPJobAbstract.JobState.Timeouted;
								jobsToExecuteQueue.Enqueue(Tuple.Create(job, job.State));
							}
						}
					}
					return result;
				}
			}

			/// <summary>
			/// Base for everything the manager tracks. The manager sets State and the timestamps
			/// and the worker calls the On* members, while subclasses supply the id, the timeout in
			/// milliseconds and the bytes to send.
			/// </summary>
			public abstract class SNMPJobAbstract
			{

				public enum JobState
				{
					NotSent = 0,
					Sent = 1,
					Timeouted = 2,
					HasResponse = 3
				}

				public abstract byte[] GetSendData();
				public abstract void OnSend();
				public abstract void OnResponse(IList<Variable> response);
				public abstract void OnTimeout();
				public abstract int RequestID { get; }

				public abstract int RespondTimeoutTime { get; }

				public virtual IList<Variable> ResponseData { get; set; }

				/// <summary>
				/// Starts at NotSent, the enum's 0 value.
				/// </summary>
				protected JobState _state;

				public JobState State
				{
					get
					{
						return this._state;
					}

					set
					{
						// PreviousState changes only on a real change. Example: going from NotSent
						// to Sent leaves PreviousState as NotSent, and setting Sent again keeps
						// it.
						if (_state != value)
							PreviousState = _state;
						this._state = value;
					}
				}


				public JobState PreviousState { get; protected set; }

				public virtual DateTime? CreateTimestampUTC
				{
					get; set;
				}

				public virtual DateTime? SendTimestampUTC
				{
					get; set;
				}

				public virtual DateTime? RespondTimestampUTC
				{
					get; set;
				}


				/// <summary>
				/// Time from the send stamp to the reply stamp; it is zero unless both are set, as
				/// for a job that timed out.
				/// </summary>
				public TimeSpan GetSendRespondDelay
				{
					get
					{
						if (SendTimestampUTC.HasValue)
						{
							if (RespondTimestampUTC.HasValue)
								return RespondTimestampUTC.Value - SendTimestampUTC.Value;
						}
						return new TimeSpan();
					}
				}

				/// <summary>
				/// Time between AddJob and being handed out for sending; it is zero while either
				/// stamp is missing.
				/// </summary>
				public TimeSpan GetSendDelay
				{
					get
					{
						if (SendTimestampUTC.HasValue)
						{
							if (CreateTimestampUTC.HasValue)
								return SendTimestampUTC.Value - CreateTimestampUTC.Value;
						}
						return new TimeSpan();
					}
				}

			}

			/// <summary>
			/// A job driven by delegates that each receive the job and its Context. Each On* member
			/// and GetSendData invokes its delegate only when one is set and swallows exceptions,
			/// so GetSendData returns null when no delegate is set or it throws.
			/// </summary>
			public abstract class SNMPJobBase<ContextType> : SNMPJobAbstract where ContextType : class
			{
				public virtual ContextType Context { get; set; }
				public virtual GetSendDataCallback GetSendDataFunc { get; set; }
				public virtual ResponseCallback RespondFunc { get; set; }

				public delegate byte[] GetSendDataCallback(SNMPJobAbstract sender, ContextType context);
				public delegate void ResponseCallback(SNMPJobAbstract sender, ContextType context, IList<Variable> response);
				public delegate void JobCallback(SNMPJobAbstract sender, ContextType context);


				public virtual JobCallback SendFunc { get; set; }
				public virtual JobCallback TimeoutFunc { get; set; }


				public override void OnResponse(IList<Variable> response)
				{
					try
					{
						RespondFunc?.Invoke(this, Context, response);
					}
					catch (Exception exc)
					{
					}
				}

				public override byte[] GetSendData()
				{
					byte[] result = null;
					try
					{
						result = GetSendDataFunc?.Invoke(this, Context);
					}
					catch (Exception exc)
					{
					}
					return result;
				}

				public override void OnSend()
				{
					try
					{
						SendFunc?.Invoke(this, Context);
					}
					catch (Exception exc)
					{
					}
				}

				public override void OnTimeout()
				{
					try
					{
						TimeoutFunc?.Invoke(this, Context);
					}
					catch (Exception exc)
					{
					}
				}

			}

			/// <summary>
			/// A job whose context is a Stopwatch and which has no GetSendDataFunc unless a caller
			/// sets one. GetNextSendableJobData then returns null for it, yet still marks it Sent
			/// and queues OnSend. The job stays tracked until a reply with its id arrives or
			/// sendTimeout ms pass, and then OnTimeout runs.
			/// </summary>
			public class SNMPSendTimeTokenJob : SNMPJobBase<System.Diagnostics.Stopwatch>
			{
				private readonly int _requestID = 0;

				public override int RequestID
				{
					get
					{
						return _requestID;
					}
				}


				/// <summary>
				/// Defaults to 10000 ms; the constructor replaces it with sendTimeout.
				/// </summary>
				private readonly int _respondTimeoutTime = 10 * 1000;

				public override int RespondTimeoutTime
				{
					get
					{
						return _respondTimeoutTime;
					}
				}

				public SNMPSendTimeTokenJob(System.Diagnostics.Stopwatch stopwatch, JobCallback onSendFunc, int sendTimeout, JobCallback onSendTimeoutFunc)
				{
					// The id is taken from the shared offset generator when the job is
					// constructed, not when it is added.
					this._requestID = SnmpMessageExtensionSerial.MessengerNextOffsettedRequestId;
					this.Context = stopwatch;
					this.SendFunc = onSendFunc;
					this.TimeoutFunc = onSendTimeoutFunc;
					this._respondTimeoutTime = sendTimeout;
				}
			}


			#region IDisposable Support
			private bool disposedValue = false; // 重複する呼び出しを検出するには

			/// <summary>
			/// Clears all jobs first, so the worker finds no more queued callbacks. It then asks
			/// the worker to stop and waits 500 ms for the loop to see CancellationPending before
			/// disposing it. Nulling instance lets Instance build a new manager later.
			/// </summary>
			protected virtual void Dispose(bool disposing)
			{
				if (!disposedValue)
				{
					if (disposing)
					{
						Clear();
						threadJobExecution.CancelAsync();
						System.Threading.Thread.Sleep(500);
						threadJobExecution.Dispose();
						threadJobExecution = null;
						instance = null;
					}

					disposedValue = true;
				}
			}

			public void Dispose()
			{
				Dispose(true);
			}
			#endregion
		}

		/// <summary>
		/// Performs one blocking receive on a socket obtained for receiver, waiting up to timeout
		/// ms; the socket is disposed on return. A receive timeout becomes the library's
		/// TimeoutException, and other socket errors are rethrown. Only the first decoded message
		/// is checked: it must be a GetResponse or Report whose MessageId() equals
		/// expectedRequestMessageId, or OperationException is thrown.
		/// </summary>
		public static ISnmpMessage Recv(int expectedRequestMessageId, int timeout, IPEndPoint receiver, UserRegistry registry)
		{
			using (var socket = receiver.GetSocket())
			{
			// The read buffer and the socket's receive buffer are both sized to
			// Messenger.MaxMessageSize.
			var receiverBufferSize = socket.ReceiveBufferSize = Messenger.MaxMessageSize;
			var receivedBytes = new byte[receiverBufferSize];
			socket.ReceiveTimeout = timeout;

			int length;
			try
			{
				length = socket.Receive(receivedBytes, 0, receiverBufferSize, SocketFlags.None);
			}
			catch (SocketException sock)
			{
				if (sock.SocketErrorCode == SocketError.TimedOut)
				{
					throw Lextm.SharpSnmpLib.Messaging.TimeoutException.Create(receiver.Address, timeout);
				}

				throw;
			}

			var response = MessageFactory.ParseMessages(receivedBytes, 0, length, registry)[0];
			SnmpType code = response.TypeCode();
			if (code == SnmpType.GetResponsePdu || code == SnmpType.ReportPdu)
			{
				var requestID = expectedRequestMessageId;
				var messageId = response.MessageId();
				if (messageId != requestID)
				{
					throw OperationException.Create(
						$"wrong response sequence: expected {requestID}, received {messageId}",
						receiver.Address);
				}

				return response;
			}

			throw OperationException.Create($"wrong response type: {code}", receiver.Address);
			}
		}

		/// <summary>
		/// Builds a non-V3 get request with a fresh offset id, holding one Variable per field OID
		/// in field order, and registers it. Checks run in this order: community, fields, version
		/// (V3 goes through GetOverlappedV3), parameters, then ResponseFunc. An empty fields list
		/// is accepted and yields a request with no variables. If the id is already tracked, AddJob
		/// ignores the context, but it is still returned.
		/// </summary>
		public static SNMPOverlappedResponseParamsContext GetOverlappedV2(VersionCode version, OctetString community,
				SNMPOverlappedResponseParams parameters, List<ISNMP> fields)
		{
			if (community == null)
			{
				throw new ArgumentNullException("community");
			}

			if (fields == null)
			{
				throw new ArgumentNullException(nameof(fields));
			}

			if (version == VersionCode.V3)
			{
				throw new NotSupportedException("SNMP v3 is not supported");
			}

			if (parameters == null)
			{
				throw new ArgumentNullException(nameof(parameters));
			}

			if (parameters.ResponseFunc == null)
			{
				throw new ArgumentNullException(nameof(parameters.ResponseFunc));
			}

			IList<Variable> vList = new List<Variable>();

			foreach (var field in fields)
			{
				vList.Add(new Variable(new Lextm.SharpSnmpLib.ObjectIdentifier(field.GetOid())));
			}

			// GetResponseOverlapped sets RequestID from the message's MessageId() but leaves
			// Fields unset, so Fields is assigned afterwards.
			var context = GetResponseOverlapped(new GetRequestMessage(MessengerNextOffsettedRequestId, version, community, vList), parameters);
			context.Fields = fields;
			SNMPOverlappedResponseManager.Instance.AddJob(context);
			return context;
		}

		/// <summary>
		/// Registers a caller-built V3 get request. The registry built here is kept on
		/// context.Registry, while replies are decoded with the manager's DefaultSNMPUserRegistry.
		/// Trap and Report messages throw InvalidOperationException, and non-V3 requests throw
		/// ArgumentNullException.
		/// </summary>
		public static SNMPOverlappedResponseParamsContext GetOverlappedV3(GetRequestMessage request, SNMPOverlappedResponseParams parameters, List<ISNMP> fields)
		{
			if (request == null)
			{
				throw new ArgumentNullException(nameof(request));
			}

			if (parameters == null)
			{
				throw new ArgumentNullException(nameof(parameters));
			}

			if (parameters.ResponseFunc == null)
			{
				throw new ArgumentNullException(nameof(parameters.ResponseFunc));
			}

			var registry = new UserRegistry();
			registry.Add(request.Parameters.UserName, request.Privacy);

			var code = request.TypeCode();
			switch (code)
			{
				case SnmpType.TrapV1Pdu:
				case SnmpType.TrapV2Pdu:
				case SnmpType.ReportPdu:
					throw new InvalidOperationException($"not a request message: {code}");
			}

			if (request.Version != VersionCode.V3)
				throw new ArgumentNullException("request is not V3");


			var context = new SNMPOverlappedResponseParamsContext();
			context.Request = request;
			context.RequestID = (int)request.MessageId();
			context.Registry = registry;
			context.ResponseParameters = parameters;
			context.Fields = fields;
			SNMPOverlappedResponseManager.Instance.AddJob(context);
			return context;
		}

		/// <summary>
		/// Wraps a request in a context without registering it; the caller must pass the result to
		/// SNMPOverlappedResponseManager.Instance.AddJob for it to be sent or tracked. The registry
		/// holds the request's user only for V3.
		/// </summary>
		public static SNMPOverlappedResponseParamsContext GetResponseOverlapped(this ISnmpMessage request, SNMPOverlappedResponseParams parameters)
		{
			if (request == null)
			{
				throw new ArgumentNullException(nameof(request));
			}
			var registry = new UserRegistry();
			if (request.Version == VersionCode.V3)
				registry.Add(request.Parameters.UserName, request.Privacy);
			return request.GetResponseOverlapped(registry, parameters);
		}

		/// <summary>
		/// Validates the arguments and builds the context, leaving Fields null. A request that
		/// passes the trap/report check but is not a GetRequestMessage, such as a
		/// SetRequestMessage, fails the cast with InvalidCastException.
		/// </summary>
		public static SNMPOverlappedResponseParamsContext GetResponseOverlapped(this ISnmpMessage request, UserRegistry registry, SNMPOverlappedResponseParams parameters)
		{
			if (request == null)
			{
				throw new ArgumentNullException(nameof(request));
			}

			if (registry == null)
			{
				throw new ArgumentNullException(nameof(registry));
			}

			if (parameters == null)
			{
				throw new ArgumentNullException(nameof(parameters));
			}
			if (parameters.ResponseFunc == null)
			{
				throw new ArgumentNullException(nameof(parameters.ResponseFunc));
			}

			var code = request.TypeCode();
			switch (code)
			{
				case SnmpType.TrapV1Pdu:
				case SnmpType.TrapV2Pdu:
				case SnmpType.ReportPdu:
					throw new InvalidOperationException($"not a request message: {code}");
			}

			return new SNMPOverlappedResponseParamsContext
			{
				Request = (GetRequestMessage)request,
				RequestID = (int)request.MessageId(),
				Registry = registry,
				ResponseParameters = parameters
			};
		}
	}
}
