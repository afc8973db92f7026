# Stand-in for Unity's test runner generator (Unity, the C unit-test framework), which no registry
# serves here; written from its caller, BelreNor.UnityRunnerGenerator. Arguments: "-setting" words
# (accepted, otherwise unused), the test file, the runner file to write, then the headers the
# runner includes. It prints nothing when it succeeds; on a failure it prints the reason on
# standard error and exits with 1.

test_file, runner_file, *headers = ARGV.drop_while { |arg| arg.start_with?('-') }

begin
  tests = File.read(test_file).scan(/^\s*void\s+(test\w*)\s*\(\s*void\s*\)/).flatten.uniq

  runner = ["/* Test runner generated from #{File.basename(test_file)} */", '#include "unity.h"']
  headers.each { |header| runner << "#include \"#{header}\"" }
  runner << ''
  tests.each { |test| runner << "void #{test}(void);" }
  runner += ['', 'int main(void)', '{', '  UNITY_BEGIN();']
  tests.each { |test| runner << "  RUN_TEST(#{test});" }
  runner += ['  return UNITY_END();', '}']

  File.write(runner_file, runner.join("\n") + "\n")
rescue StandardError => e
  warn "generate_test_runner: #{e.message}"
  exit 1
end
